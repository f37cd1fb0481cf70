using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Registry behind the Messenger classes: handlers of every delegate shape, kept per event name in
/// the order they were added.
/// </summary>
internal static class MessengerInternal {

    /// <summary>
    /// Broadcasts that name no mode need at least one listener.
    /// </summary>
    public const MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

    static readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Delegate handler) {
        List<Delegate> handlers;
        if (!eventTable.TryGetValue(eventType, out handlers)) {
            handlers = new List<Delegate>();
            eventTable.Add(eventType, handlers);
        }
        handlers.Add(handler);
    }

    public static void RemoveListener(string eventType, Delegate handler) {
        // Delegates compare equal with the same target and method, so a new method-group
        // conversion removes the handler added before.
        List<Delegate> handlers;
        if (eventTable.TryGetValue(eventType, out handlers)) {
            handlers.Remove(handler);
            if (handlers.Count == 0) {
                eventTable.Remove(eventType);
            }
        }
    }

    /// <summary>
    /// Handlers of shape T under eventType; an empty array, never null, when there are none.
    /// </summary>
    public static T[] GetInvocationList<T>(string eventType) {
        List<Delegate> handlers;
        if (!eventTable.TryGetValue(eventType, out handlers)) {
            return new T[0];
        }
        return handlers.OfType<T>().ToArray();
    }

    public static void OnBroadcasting(string eventType, MessengerMode mode) {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType)) {
            throw new Exception(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
        }
    }
}
