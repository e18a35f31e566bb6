using System;
using System.Collections.Generic;

/// <summary>
/// Named events between objects that don't know each other: listeners are added under an event
/// name and Broadcast calls the ones whose parameters match, in the order they were added.
/// </summary>
public static class Messenger
{
    static readonly Dictionary<string, Delegate> mEvents = new Dictionary<string, Delegate>();

    public static void AddListener(string eventName, Action handler)
    {
        Add(eventName, handler);
    }

    public static void RemoveListener(string eventName, Action handler)
    {
        Delegate current;
        if (eventName == null || !mEvents.TryGetValue(eventName, out current))
            return;
        current = Delegate.Remove(current, handler);
        if (current == null)
            mEvents.Remove(eventName);
        else
            mEvents[eventName] = current;
    }

    public static void Broadcast(string eventName)
    {
        foreach (Action a in Listeners<Action>(eventName))
            a();
    }

    public static void Broadcast<T>(string eventName, T arg1)
    {
        foreach (Action<T> a in Listeners<Action<T>>(eventName))
            a(arg1);
    }

    public static void Broadcast<T, U>(string eventName, T arg1, U arg2)
    {
        foreach (Action<T, U> a in Listeners<Action<T, U>>(eventName))
            a(arg1, arg2);
    }

    public static void Broadcast<T, U, V>(string eventName, T arg1, U arg2, V arg3)
    {
        foreach (Action<T, U, V> a in Listeners<Action<T, U, V>>(eventName))
            a(arg1, arg2, arg3);
    }

    static void Add(string eventName, Delegate handler)
    {
        if (string.IsNullOrEmpty(eventName) || handler == null)
            return;
        Delegate current;
        mEvents.TryGetValue(eventName, out current);
        mEvents[eventName] = Delegate.Combine(current, handler);
    }

    static List<D> Listeners<D>(string eventName) where D : class
    {
        List<D> list = new List<D>();
        Delegate current;
        if (eventName != null && mEvents.TryGetValue(eventName, out current))
        {
            foreach (Delegate d in current.GetInvocationList())
            {
                D typed = d as D;
                if (typed != null)
                    list.Add(typed);
            }
        }
        return list;
    }
}
