/*
 * Routes each event code to the MonoBase components registered for it. Add files a component under
 * one or more codes, Execute forwards a code and its message to that code's list in the order the
 * components were added, and Remove takes registrations back out. Adding the same component twice
 * under one code stores it twice, so it runs twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerBase : MonoBase
{

    private Dictionary<int, List<MonoBase>> dict = new Dictionary<int, List<MonoBase>>();

    public override void Execute(int eventCode, object message)
    {
        // An event code with no registrations only logs a warning and returns.
        if (!dict.ContainsKey(eventCode))
        {
            Debug.LogWarning("没有注册：" + eventCode);
            return;
        }

        List<MonoBase> monos = dict[eventCode];
        // Count is re-read on every pass, so a handler that adds to this list during dispatch also
        // runs in the same pass.
        for (int i = 0; i < monos.Count; i++)
        {
            monos[i].Execute(eventCode, message);
        }
    }

    public void Add(int eventCode, MonoBase mono)
    {
        List<MonoBase> monos = null;
        if (!dict.ContainsKey(eventCode))
        {
            monos = new List<MonoBase>();
            monos.Add(mono);
            dict.Add(eventCode, monos);
        }
        else
        {
            monos = dict[eventCode];
            monos.Add(mono);
        }
    }

    /// <summary>
    /// Calls the single-code Add once for each entry, so the array must not be null.
    /// </summary>
    public void Add(int[] eventCodes, MonoBase mono)
    {
        for (int i = 0; i < eventCodes.Length; i++)
        {
            Add(eventCodes[i], mono);
        }
    }

    public void Remove(int eventCode, MonoBase mono)
    {
        if (!dict.ContainsKey(eventCode))
        {
            Debug.LogWarning("没有这个事件" + eventCode + "注册");
            return;
        }
        List<MonoBase> monos = dict[eventCode];
        if (monos.Count == 1)
        {
            dict.Remove(eventCode);
        }
        else
        {
            monos.Remove(mono);
        }
    }

    public void Remove(int[] eventCodes, MonoBase mono)
    {
        for (int i = 0; i < eventCodes.Length; i++)
        {
            Remove(eventCodes[i], mono);
        }
    }
}
