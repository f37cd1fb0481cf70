using System;
using System.Linq;

/// <summary>
/// Messenger Ez, can subscribe and broadcast events on Action & Action Delegate
/// </summary>
public static class Messenger<T, U> {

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
    public static void AddListener(string eventType, Action<T, U> handler) {
        // Keyed by eventType with argument types T and U. MissionManager listens on "ACTION_DONE"
        // this way with string and int.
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
    public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler) {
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
    public static void RemoveListener(string eventType, Action<T, U> handler) {
        // Removal needs the same handler that was registered. A method group on the same instance
        // and method compares equal.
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
    public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler) {
        MessengerInternal.RemoveListener(eventType, handler);
    }
    #endregion

    #region broadcasting
    /// <summary>
    /// Broadcast the specified eventType with generics argument.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='arg1'>
    /// Arg1.
    /// </param>
    public static void Broadcast(string eventType, T arg1, U arg2) {
        // Uses MessengerInternal.DEFAULT_MODE when no mode is given.
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }
    /// <summary>
    /// Broadcast the specified eventType with generics argument.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='arg1'>
    /// Arg1.
    /// </param> 
    /// <param name='returnCall'>
    /// Return call.
    /// </param>
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall) {
        Broadcast<TReturn>(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }
    /// <summary>
    /// Broadcast the specified eventType with generics argument.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='arg1'>
    /// Arg1.
    /// </param> 
    /// <param name='mode'>
    /// Mode.
    /// </param>  
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
        // Mode handling happens first, before the listener list is fetched.
        MessengerInternal.OnBroadcasting(eventType, mode);
        var del1Array = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
        foreach (Action<T, U> del1 in del1Array) {
            // Handlers are called in list order, each with the same two arguments.
            del1(arg1, arg2);
        }
    }

    /// <summary>
    /// Broadcast the specified eventType with generics argument.
    /// </summary>
    /// <param name='eventType'>
    /// Event type.
    /// </param>
    /// <param name='arg1'>
    /// Arg1.
    /// </param>  
    /// <param name='returnCall'>
    /// Return call.
    /// </param>
    /// <param name='mode'>
    /// Mode.
    /// </param> 
    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var del1Array = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);

        // Select is lazy: each Func runs with arg1 and arg2 only when the loop reaches it, and
        // returnCall gets that result before the next handler runs.
        foreach (TReturn del1 in del1Array.Select(del => del(arg1, arg2)).Cast<TReturn>()) {
            returnCall(del1);
        }
    }
    #endregion

    #endregion
}
