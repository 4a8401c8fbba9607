/*
 * Global publish-subscribe hub keyed by event type. Handlers with an object-array signature are
 * combined into one multicast delegate per key, and TriggerEvent calls them all with the given
 * arguments. The dictionary is created on the first subscription.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EventManager
{
    #region Region Core

    public delegate void MethodToSubscribe(params object[] parameters);
    
    static Dictionary<EventsType, MethodToSubscribe> _events;

    public static void SubscribeToEvent(EventsType eventsType, MethodToSubscribe methodToSubscribe)
    {
        if (_events == null)
        {
            _events = new Dictionary<EventsType, MethodToSubscribe>();
        }
        
        // TryAdd creates an empty entry only for a new key, so the += then combines with any
        // existing handlers.
        _events.TryAdd(eventsType, null);
        _events[eventsType] += methodToSubscribe;
    }

    public static void UnsubscribeToEvent(EventsType eventsType, MethodToSubscribe methodToUnsubscribe)
    {
        if (_events == null)
        {
            return;
        }

        if (!_events.ContainsKey(eventsType))
        {
            return;
        }

        _events[eventsType] -= methodToUnsubscribe;
    }

    public static void TriggerEvent(EventsType eventsType, params object[] parameters)
    {
        if (_events == null)
        {
            return;
        }

        if (!_events.ContainsKey(eventsType))
        {
            return;
        }

        // Removing every handler leaves the key with a null delegate, which this check skips.
        if (_events[eventsType] == null)
        {
            return;
        }

        _events[eventsType](parameters);
    }
    #endregion
}
