using System;
using System.Linq;

/// <summary>
/// Messenger Ez, can subscribe and broadcast events on Action & Action Delegate
/// </summary>
public static class Messenger<T> {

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
    public static void AddListener(string eventType, Action<T> handler) {
        // Registered under eventType for argument type T. Broadcasts with a different T or event
        // name do not reach it.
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
    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler) {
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
    public static void RemoveListener(string eventType, Action<T> handler) {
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
    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler) {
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
    public static void Broadcast(string eventType, T arg1) {
        // Uses MessengerInternal.DEFAULT_MODE when no mode is given.
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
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
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall) {
        Broadcast<TReturn>(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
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
    public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
        // Mode handling happens first, before the listener list is fetched.
        MessengerInternal.OnBroadcasting(eventType, mode);
        var del1Array = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        if (del1Array != null) {
            // Every listener gets the same arg1. A reference-type argument is shared, so changes
            // made by one handler are seen by later ones.
            foreach (Action<T> del1 in del1Array) {
                del1(arg1);
            }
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
    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode) {
        MessengerInternal.OnBroadcasting(eventType, mode);

        var del1Array = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);

        // Select is lazy: each Func is called with arg1 only when the loop reaches it, and
        // returnCall gets that result before the next handler runs.
        foreach (TReturn del1 in del1Array.Select(del => del(arg1)).Cast<TReturn>()) {
            returnCall(del1);
        }
    }
    #endregion

    #endregion
}
