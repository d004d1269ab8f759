/*
 * A lazily created registry that maps event names to UnityEvents, so code can subscribe,
 * unsubscribe and fire events by name through static methods. Adding a listener to an unknown name
 * creates its event. Removing from or triggering an unknown name does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class LANRIDOREventManager {
	
	private Dictionary<string, UnityEvent> eventDictionary;
	/// <summary>
	/// This field is public, so callers can also read or replace the shared registry directly.
	/// </summary>
	public static LANRIDOREventManager instance;
	
	/// <summary>
	/// The constructor is private, so instances come only from Instance.
	/// </summary>
	private LANRIDOREventManager ()
	{
		eventDictionary = new Dictionary<string, UnityEvent>();
	}
	
	public static LANRIDOREventManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LANRIDOREventManager ();
			}
			return instance;
		} }
	
	public static void AddEventListener(string eventName, UnityAction listener)
	{
		UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.AddListener (listener);
		} 
		else
		{
			thisEvent = new UnityEvent ();
			thisEvent.AddListener (listener);
			Instance.eventDictionary.Add (eventName, thisEvent);
		}
	}
	
	public static void RemoveEventListener(string eventName, UnityAction listener)
	{
		UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.RemoveListener (listener);
		}
	}
	
	public static void TriggerEvent(string eventName)
	{
		UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.Invoke ();
		}
	}
}
