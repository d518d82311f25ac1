using System;
using System.Collections.Generic;

/// <summary>
/// The table and the checks Messenger shares: an event name keeps the delegate signature it was first added with.
/// </summary>
public static class MessengerInternal
{
	public static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	public static readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

	/// <summary>
	/// Makes the name's entry; a listener of another signature than the one the name has throws.
	/// </summary>
	public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
	{
		if (!eventTable.ContainsKey(eventType))
			eventTable.Add(eventType, null);

		Delegate d = eventTable[eventType];
		if (d != null && d.GetType() != listenerBeingAdded.GetType())
		{
			throw new InvalidOperationException(string.Format("Adding a listener of type {0} to event {1}, whose listeners are of type {2}.",
				listenerBeingAdded.GetType().Name, eventType, d.GetType().Name));
		}
	}

	public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d) || d == null)
			throw new InvalidOperationException(string.Format("Removing a listener from event {0}, which has none.", eventType));

		if (d.GetType() != listenerBeingRemoved.GetType())
		{
			throw new InvalidOperationException(string.Format("Removing a listener of type {0} from event {1}, whose listeners are of type {2}.",
				listenerBeingRemoved.GetType().Name, eventType, d.GetType().Name));
		}
	}

	/// <summary>
	/// Drops the name once its last listener is gone.
	/// </summary>
	public static void OnListenerRemoved(string eventType)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d == null)
			eventTable.Remove(eventType);
	}

	public static void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
			throw new InvalidOperationException(string.Format("Broadcasting event {0}, which has no listener.", eventType));
	}

	public static Exception CreateBroadcastSignatureException(string eventType)
	{
		return new InvalidOperationException(string.Format("Broadcasting event {0} with a signature its listeners do not have.", eventType));
	}
}
