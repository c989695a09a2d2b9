using System;
using System.Collections.Generic;

/// <summary>
/// 事件管理: handlers are kept per key and called in the order they were attached. The lan
/// threads raise events too, so the table is locked.
/// </summary>
public class EventsManage
{
    private static EventsManage instance;
    private Dictionary<EventsKey, List<Action<object>>> events = new Dictionary<EventsKey, List<Action<object>>>();

    public static EventsManage GetInstance()
    {
        if (instance == null)
        {
            instance = new EventsManage();
        }
        return instance;
    }

    public void AttachEvent(EventsKey key, Action<object> handler)
    {
        lock (events)
        {
            if (!events.ContainsKey(key))
            {
                events[key] = new List<Action<object>>();
            }
            events[key].Add(handler);
        }
    }

    public void DetachEvent(EventsKey key, Action<object> handler)
    {
        lock (events)
        {
            if (events.ContainsKey(key))
            {
                events[key].Remove(handler);
            }
        }
    }

    public void TriggerEvent(EventsKey key)
    {
        TriggerEvent(key, null);
    }

    /// <summary>
    /// Calls a copy of the handler list, so a handler may attach or detach while it runs; one
    /// detached during the dispatch is still called this time.
    /// </summary>
    public void TriggerEvent(EventsKey key, object data)
    {
        Action<object>[] handlers;
        lock (events)
        {
            if (!events.ContainsKey(key))
            {
                return;
            }
            handlers = events[key].ToArray();
        }
        foreach (Action<object> handler in handlers)
        {
            handler(data);
        }
    }
}
