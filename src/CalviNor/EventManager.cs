/*
 * Keeps a static registry of listeners by event name, each name holding one combined
 * Action<object>. StartListening adds a listener to that name's delegate, and StopListening takes
 * one out.
 */
using System;
using System.Collections.Generic;

namespace CalviNor
{
	/// <summary>
	/// Listeners of messages known by name.
	/// </summary>
	public static class EventManager {

		private static readonly Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();

		public static void StartListening(string eventName, Action<object> listener)
		{
			Action<object> current;
			listeners.TryGetValue(eventName, out current);
			// For a new name TryGetValue leaves current null, and null plus a listener is just
			// that listener.
			listeners[eventName] = current + listener;
		}

		public static void StopListening(string eventName, Action<object> listener)
		{
			Action<object> current;
			if (listeners.TryGetValue(eventName, out current))
			{
				// Removing the last listener stores null under the name rather than dropping the
				// key.
				listeners[eventName] = current - listener;
			}
		}
	}
}
