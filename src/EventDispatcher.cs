/*
 * One lazily made instance maps each event name to a multicast Action<object>. Listeners are added
 * to it and subtracted from it, and invoking calls them in the order they were added, passing
 * param.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher {
    private static EventDispatcher _instance;
    public static EventDispatcher Instance {
        get {
            if (_instance == null) {
                _instance = new EventDispatcher();
            }
            return _instance;
        }
    }

    private Dictionary<string, Action<object>> eventDic = new Dictionary<string, Action<object>>();

    public void AddEventListener(string eventName, Action<object> listener) {
        eventDic.TryGetValue(eventName, out var listeners);
        eventDic[eventName] = listeners + listener;
    }

    public void RemoveEventListener(string eventName, Action<object> listener) {
        if (eventDic.ContainsKey(eventName)) {
            eventDic[eventName] -= listener;
        }
    }

    public void InvokeEvent(string eventName, object param = null) {
        // An unknown name does nothing, and so does a name whose listeners were all removed, which
        // leaves its entry null.
        if (eventDic.TryGetValue(eventName, out var listeners) && listeners != null) {
            listeners(param);
        }
    }
}
