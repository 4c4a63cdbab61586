/*
 * String-keyed publish/subscribe hub held in one instance created on first access. Handlers are
 * registered per event ID, and Notify calls them in subscription order with the ID and a
 * parameter. The two static notifiers skip the hub and pass task progress straight to
 * TaskAssetManager.
 */
using System.Collections.Generic;
using GameCommon;

public delegate void GlobalEventHandler(string eventId, object param);

public class GlobalEvent
{
    private static GlobalEvent _instance;
    private readonly Dictionary<string, List<GlobalEventHandler>> handlers = new Dictionary<string, List<GlobalEventHandler>>();

    public static GlobalEvent Instance { get { return _instance ?? (_instance = new GlobalEvent()); } }

    public void Subscribe(string eventId, GlobalEventHandler handler)
    {
        List<GlobalEventHandler> list;
        if (!handlers.TryGetValue(eventId, out list))
        {
            handlers[eventId] = list = new List<GlobalEventHandler>();
        }
        // A handler subscribed twice is called twice, and each Unsubscribe removes only one of the
        // copies.
        list.Add(handler);
    }

    public void Unsubscribe(string eventId, GlobalEventHandler handler)
    {
        List<GlobalEventHandler> list;
        if (handlers.TryGetValue(eventId, out list))
        {
            list.Remove(handler);
        }
    }

    public void Notify(string eventId, object param)
    {
        List<GlobalEventHandler> list;
        if (handlers.TryGetValue(eventId, out list))
        {
            // Notify walks a copy, so handlers may subscribe or unsubscribe while it runs; those
            // changes take effect from the next Notify.
            foreach (GlobalEventHandler h in list.ToArray())
            {
                h(eventId, param);
            }
        }
    }

    public static void NotifyTaskChanged(TaskData.eTaskConditionType type, int value)
    {
        TaskAssetManager.Instance.AddProgress(type, value);
    }

    public static void NotifySpecial(TaskData.eTaskConditionType type, int value)
    {
        TaskAssetManager.Instance.AddProgress(type, value);
    }
}
