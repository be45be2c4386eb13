using UnityEngine;

public class movetoMsg
{
    /// <summary>
    /// 能否被指引到
    /// </summary>
    public bool IsCanMove;
    /// <summary>
    /// 目标单位的真实位置
    /// </summary>
    public Vector3 DestVec;
    /// <summary>
    /// 当被引导时候的对话
    /// </summary>
    public string tipStr;

    public movetoMsg() { }

    public void Change(bool isCanMove, Vector3 destVec)
    {
        IsCanMove = isCanMove;
        DestVec = destVec;
    }
}
