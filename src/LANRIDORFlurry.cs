/*
 * Sends the game's analytics events. Instance finds the one in the scene or creates it, as
 * GameManager.Instance does; each pSetEvent method reports one event to the analytics service.
 */
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    private static LANRIDORFlurry _instance;

    public static LANRIDORFlurry Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LANRIDORFlurry>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("LANRIDORFlurry");
                    _instance = singleton.AddComponent<LANRIDORFlurry>();
                }
            }
            return _instance;
        }
    }

    public void pSetEventStr(string eventName)
    {
        Analytics.AnalyticsService.LogEvent(eventName, new Dictionary<string, string>());
    }

    public void pSetEventKeyVal(string key, string value)
    {
        Analytics.AnalyticsService.LogEvent(key, new Dictionary<string, string> { { key, value } });
    }

    public void pSetEventNameKeyVal(string eventName, string key, string value)
    {
        Analytics.AnalyticsService.LogEvent(eventName, new Dictionary<string, string> { { key, value } });
    }
}
