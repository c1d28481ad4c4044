// Stand-in for NGUI's EventDelegate: a callback or a (target, method name) pair, kept in lists and executed in order.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        MethodInfo m = null;
        // Only a method taking no arguments is found here, unlike NGUI, whose delegates can also
        // carry parameters for a method that takes them.
        for (System.Type t = target.GetType(); m == null && t != null; t = t.BaseType)
            m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        if (m == null)
        {
            Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
            return false;
        }
        m.Invoke(target, null);
        return true;
    }

    bool Matches(EventDelegate d)
    {
        return d != null && (mCallback != null ? mCallback == d.mCallback : (d.mCallback == null && target == d.target && methodName == d.methodName));
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { list.RemoveAt(i); continue; }
            del.Execute();
            if (i < list.Count && list[i] == del && del.oneShot) list.RemoveAt(i);
            else ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate d = new EventDelegate(callback);
        Set(list, d);
        return d;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
        Add(list, d, oneShot);
        return d;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (ev.Matches(d)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback) { return Remove(list, new EventDelegate(callback)); }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (ev.Matches(list[i]))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
