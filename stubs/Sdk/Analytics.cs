/*
 * Stand-in for the analytics service that LANRIDORFlurry reports to: it records each event with
 * its parameters in Events and prints it; nothing is sent anywhere.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analytics
{
    public static class AnalyticsService
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
            System.Console.WriteLine("[Analytics] " + eventName + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value)));
        }
    }
}
