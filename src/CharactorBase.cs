/*
 * Base for character components: Bind stores event codes and registers this component with
 * CharatorManager.Instance under the whole stored list, and UnBind removes that list and empties
 * it. OnDestroy calls UnBind, and Dispatch forwards messages to MsgCenter.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharactorBase : MonoBase
{
    private List<int> list = new List<int>();

    protected void Bind(params int[] eventCodes)
    {
        list.AddRange(eventCodes);
        // Every code bound earlier is passed to Add again along with the new ones.
        CharatorManager.Instance.Add(list.ToArray(), this);
    }

    protected void UnBind()
    {
        CharatorManager.Instance.Remove(list.ToArray(), this);
        list.Clear();
    }

    virtual public void OnDestroy()
    {
        if (this.list != null)
            UnBind();
    }

    public void Dispatch(int areaCode, int eventCode, System.Object message)
    {
        MsgCenter.Instance.Dispatch(areaCode, eventCode, message);
    }
}
