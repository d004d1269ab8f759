/*
 * Stand-in for the ads plugin (GBNHZinit, GBNHZshow, GBNHZshowInterval): no ad network is here.
 * Load listeners are told at once that ads loaded; every ad that would be shown is printed and
 * recorded in GBNHZshow.Shown. Interval settings are held in GBNHZinit's fields.
 */
using System.Collections.Generic;

public static class GBNHZinit
{
    public static float IntervalDelay = 60f;
    public static int IntervalRate = 1;
    public static void AddOnLoadListener(System.Action<bool> listener)
    {
        listener(true);
    }

    // Listeners are told at once, so none is kept to drop.
    public static void RemoveOnLoadListener(System.Action<bool> listener)
    {
    }

    public static float GetDelay(string placement) { return IntervalDelay; }

    public static int GetRate(string placement) { return IntervalRate; }
}

public class GBNHZshow
{
    public static readonly List<string> Shown = new List<string>();
    static readonly Dictionary<string, GBNHZshowInterval.BoolWrapper> intervals = new Dictionary<string, GBNHZshowInterval.BoolWrapper>();

    public static void Show(string placement)
    {
        Shown.Add(placement);
        System.Console.WriteLine("[Ads] shown: " + placement);
    }

    public static void StartInterval(string placement, GBNHZshowInterval.BoolWrapper allowed)
    {
        intervals[placement] = allowed;
    }

    public static void StopInterval(string placement)
    {
        intervals.Remove(placement);
    }

    public static void ShowNow()
    {
        foreach (var interval in intervals)
        {
            if (interval.Value.Value) Show(interval.Key);
        }
    }
}

public class GBNHZshowInterval
{
    public class BoolWrapper
    {
        public bool Value;
        public BoolWrapper(bool value) { Value = value; }
    }
}
