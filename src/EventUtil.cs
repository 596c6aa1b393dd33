/*
 * Extension methods that raise an event only when it has subscribers, so callers such as UILoader
 * need no null check; the non-generic form passes EventArgs.Empty.
 */
using System;

public static class EventUtil
{
	public static void NotifyEvent(this EventHandler handler, object sender)
	{
		if (handler != null)
		{
			handler(sender, EventArgs.Empty);
		}
	}

	public static void NotifyEvent<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs
	{
		if (handler != null)
		{
			handler(sender, args);
		}
	}
}
