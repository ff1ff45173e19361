// Stand-in for the Messenger add-on: notifications by name, with no argument or one.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger
{
    static readonly Dictionary<string, Delegate> s_listeners = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback handler) => Add(eventType, handler);
    public static void AddListener<T>(string eventType, Callback<T> handler) => Add(eventType, handler);
    public static void RemoveListener(string eventType, Callback handler) => Remove(eventType, handler);
    public static void RemoveListener<T>(string eventType, Callback<T> handler) => Remove(eventType, handler);

    public static void Broadcast(string eventType)
    {
        if (s_listeners.TryGetValue(eventType, out var d)) ((Callback)d)();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        if (s_listeners.TryGetValue(eventType, out var d)) ((Callback<T>)d)(arg1);
    }

    public static void Cleanup() => s_listeners.Clear();

    static void Add(string eventType, Delegate handler)
    {
        s_listeners.TryGetValue(eventType, out var d);
        s_listeners[eventType] = Delegate.Combine(d, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        if (!s_listeners.TryGetValue(eventType, out var d)) return;
        d = Delegate.Remove(d, handler);
        if (d == null) s_listeners.Remove(eventType); else s_listeners[eventType] = d;
    }
}
