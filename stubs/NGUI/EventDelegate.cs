// Stand-in for NGUI's EventDelegate: a callback, or a target behaviour and a method name called through
// reflection at any access level; lists of them are run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds either a callback or a target and method name, and its static helpers edit lists of them:
/// Add skips any entry that Matches, Set replaces the whole list, and Execute runs over a copy of
/// the list so that handlers may change it, skips entries removed in the meantime and drops oneShot
/// entries after they run.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    [NonSerialized] private Callback callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        callback = call;
        if (call != null && call.Target is MonoBehaviour mb)
        {
            target = mb;
            methodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool isValid
    {
        get { return callback != null || (target != null && !string.IsNullOrEmpty(methodName)); }
    }

    public bool Execute()
    {
        if (callback != null)
        {
            if (callback.Target is MonoBehaviour owner && owner == null)
            {
                return false;
            }
            callback();
            return true;
        }
        if (target != null && !string.IsNullOrEmpty(methodName))
        {
            MethodInfo m = PlayerLoop.FindMethod(target.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("EventDelegate: " + target.GetType().Name + "." + methodName + " not found.");
                return false;
            }
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
        return false;
    }

    // Same callback, or same target and method.
    public bool Matches(EventDelegate other)
    {
        if (other is null)
        {
            return false;
        }
        if (callback != null && other.callback != null)
        {
            return callback.Equals(other.callback);
        }
        return target == other.target && methodName == other.methodName && target != null;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null || !list.Contains(d))
            {
                continue;
            }
            d.Execute();
            if (d.oneShot)
            {
                list.Remove(d);
            }
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        Set(list, d);
        return d;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        Add(list, d);
        return d;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Matches(del))
            {
                return;
            }
        }
        list.Add(del);
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate del)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Matches(del))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
