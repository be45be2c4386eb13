/*
 * Base for audio components: Bind stores event codes and registers this component with
 * AudioManager.Instance under the whole stored list, and UnBind removes that list and empties it.
 * OnDestroy calls UnBind, and Dispatch forwards messages to MsgCenter.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioBase : MonoBase
{
    private List<int> list = new List<int>();

    protected void Bind(params int[] eventCodes)
    {
        // Codes from earlier Bind calls stay in the list, so each call passes them to Add again
        // together with the new ones.
        list.AddRange(eventCodes);
        AudioManager.Instance.Add(list.ToArray(), this);
    }

    protected void UnBind()
    {
        AudioManager.Instance.Remove(list.ToArray(), this);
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
