/*
 * Broadcasts named events to registered delegates, with separate static classes for zero to three
 * typed arguments. Every variant reads its handler table from MessengerInternal.eventTable, keyed
 * by event name. Each one calls MessengerInternal hooks before adding, before and after removing,
 * and before broadcasting. Handlers for a name are combined into one multicast delegate, so a
 * broadcast runs them in the order they were added.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple inter-object communication system.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// The value for a name is one combined delegate whose runtime type must match the Callback
    /// type the caller uses.
    /// </summary>
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The indexer read throws KeyNotFoundException if no entry exists for the name after
        // OnListenerAdding. The cast throws InvalidCastException if the stored delegate has
        // another type. A stored null casts fine, and + then returns the handler itself.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Delegate subtraction removes only the last matching occurrence; removing the only
        // handler leaves null stored under the name.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        // A name without an entry is ignored silently.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;

            if (callback != null)
            {
                // If one handler throws, the rest of the invocation list does not run.
                callback();
            }
            else
            {
                // Reached when the stored value is null or another delegate type, since the as
                // cast yields null in both cases.
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Messenger with a single argument.
/// </summary>
/// <typeparam name="T">The type of the Messenger argument.</typeparam>
public static class Messenger<T>
{
    /// <summary>
    /// Each closed generic type has its own static field, initialized from
    /// MessengerInternal.eventTable when the type is first used.
    /// </summary>
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // Same rules as the untyped AddListener: the name must have an entry, and any stored
        // delegate must be a Callback<T>.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // A handler registered for this name with another Callback signature fails this cast
            // and throws below.
            Callback<T> callback = d as Callback<T>;

            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
/// <summary>
/// Messenger with two arguments.
/// </summary>
/// <typeparam name="T">The type of argument 1.</typeparam>
/// <typeparam name="U">The type of argument 2.</typeparam>
public static class Messenger<T, U>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The stored delegate for the name must be a Callback<T, U> or null, or the cast throws.
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // A null result means a stored null or a different signature; both lead to the
            // exception below.
            Callback<T, U> callback = d as Callback<T, U>;

            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
/// <summary>
/// Messenger with three arguments.
/// </summary>
/// <typeparam name="T">The type of argument 1.</typeparam>
/// <typeparam name="U">The type of argument 2.</typeparam>
/// <typeparam name="V">The type of argument 3.</typeparam>
public static class Messenger<T, U, V>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The stored delegate for the name must be a Callback<T, U, V> or null, or the cast
        // throws.
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // A null result means a stored null or a different signature; both lead to the
            // exception below.
            Callback<T, U, V> callback = d as Callback<T, U, V>;

            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
