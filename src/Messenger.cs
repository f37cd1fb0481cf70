using System;
using System.Linq;

/// <summary>
/// Messenger Ez, can subscribe and broadcast events on Action & Action Delegate
/// </summary>
public static class Messenger {

    #region public methods

    #region add & remove events

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='handler'>
    /// Handler.
    /// </param>
    public static void AddListener(string eventType, Action handler) {
        // Listeners are keyed by event name and delegate shape. A broadcast must use the same name
        // and the same overload family to reach this handler.
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Adds the listener.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='handler'>
    /// Handler.
    /// </param>
    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.AddListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='handler'>
    /// Handler.
    /// </param> 
    public static void RemoveListener(string eventType, Action handler) {
        // Pass the same handler given to AddListener. A method group with the same instance and
        // method compares equal, so a fresh conversion also matches.
        MessengerInternal.RemoveListener(eventType, handler);
    }

    /// <summary>
    /// Removes the listener.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='handler'>
    /// Handler.
    /// </param>
    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    #endregion

    #region broadcasting

    /// <summary>
    /// Broadcast the specified eventType.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    public static void Broadcast(string eventType) {
        // Overloads without a mode use MessengerInternal.DEFAULT_MODE.
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='returnCall'>
    /// Return call.
    /// </param> 
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall) {
        Broadcast<TReturn>(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    /// <summary>
    /// Broadcast the specified eventType with mode.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='mode'>
    /// Mode.
    /// </param> 
    public static void Broadcast(string eventType, MessengerMode mode) {
        // OnBroadcasting runs before any listener is looked up or called.
        MessengerInternal.OnBroadcasting(eventType, mode);

        var del1Array = MessengerInternal.GetInvocationList<Action>(eventType);
        if (del1Array != null) {
            foreach (Action del1 in del1Array) {
                del1();
            }
        }
    }

    /// <summary>
    /// Broadcast the specified eventType with mode.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='returnCall'>
    /// Return call.
    /// </param>
    /// <param name='mode'>
    /// Mode.
    /// </param>
    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var del1Array = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);

        // Select is lazy, so each handler runs just before its result goes to returnCall, one at a
        // time in list order.
        foreach (TReturn del1 in del1Array.Select(del => del()).Cast<TReturn>()) {
            returnCall(del1);
        }
    }

    #endregion

    #endregion
}
