/*
 * Base for UI panels. Bind appends event codes and registers the whole accumulated list with
 * UIManager.Instance for this panel. UnBind removes that list and empties it, and OnDestroy
 * unbinds. Dispatch forwards area, event and message to MsgCenter.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBase : MonoBase
{
    List<int> list = new List<int>();

    protected void Bind(params int[] eventCodes)
    {
        list.AddRange(eventCodes);
        UIManager.Instance.Add(list.ToArray(), this);
    }

    protected void UnBind()
    {
        UIManager.Instance.Remove(list.ToArray(), this);
        list.Clear();
    }

    public virtual void OnDestroy()
    {
        if (list != null)
        {
            UnBind();
        }
    }

    public void Dispatch(int areaCode, int eventCode, object message = null)
    {
        MsgCenter.Instance.Dispatch(areaCode, eventCode, message);
    }

    protected void setPanelActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
