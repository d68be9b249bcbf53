using System;
using System.Collections.Generic;

/// <summary>
/// Named events without arguments. The listeners are held by the scene's EventManager, so they go
/// with their scene.
/// </summary>
public class EventManager : Singleton<EventManager>
{
	private Dictionary<string, Action> m_Events = new Dictionary<string, Action>();

	public static void StartListening(string eventName, Action listener)
	{
		Action listeners;
		Instance.m_Events.TryGetValue(eventName, out listeners);
		Instance.m_Events[eventName] = listeners + listener;
	}

	public static void TriggerEvent(string eventName)
	{
		Action listeners;
		if (Instance.m_Events.TryGetValue(eventName, out listeners))
		{
			listeners();
		}
	}
}
