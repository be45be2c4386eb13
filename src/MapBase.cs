using System.Collections.Generic;
using UnityEngine;

public class MapBase : MonoBase
{
    private List<int> list = new List<int>();

    /// <summary>
    /// 绑定需要接受的的指令
    /// </summary>
    /// <param name="eventCodes"></param>
    protected void Bind(params int[] eventCodes)
    {
        list.AddRange(eventCodes);
        MapManager.Instance.Add(list.ToArray(), this);
    }

    /// <summary>
    /// 取消绑定
    /// </summary>
    protected void UnBind()
    {
        MapManager.Instance.Remove(list.ToArray(), this);
        list.Clear();
    }

    /// <summary>
    /// 调用解除绑定指令
    /// </summary>
    public virtual void OnDestroy()
    {
        if (list != null)
        {
            UnBind();
        }
    }


    /// <summary>
    /// 发送指令,系统自动调用
    /// </summary>
    /// <param name="areaCode"></param>
    /// <param name="eventCode"></param>
    /// <param name="message"></param>
    public void Dispatch(int areaCode, int eventCode, object message)
    {
        MsgCenter.Instance.Dispatch(areaCode, eventCode, message);
    }
}
