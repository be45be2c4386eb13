using UnityEngine;
/// <summary>
/// 传递移动消息
/// </summary>
public class moveMsg
{
    /// <summary>
    /// 土地ID
    /// </summary>
    public string mapUnitId;
    /// <summary>
    /// 移动类型
    /// </summary>
    public int moveType;
    /// <summary>
    /// 方向
    /// </summary>
    public int direction ;
    /// <summary>
    /// 当前位置
    /// </summary>
    public Vector3 currentMapPos;

    public void Change(string mapId, int moveType, int direct, Vector3 pos)
    {
        mapUnitId = mapId;
        this.moveType = moveType;
        direction = direct;
        currentMapPos = pos;
    }
}
