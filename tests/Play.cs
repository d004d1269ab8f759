// Shared steps of the tests: start one of the example's scenes with saved progress, and collect
// the exceptions that the frames log.
using System.Collections.Generic;
using UnityEngine;

static class Play
{
    public static readonly List<string> Exceptions = new List<string>();

    public static void Start(string scene, System.Action prefs = null)
    {
        Example.Start(scene, () =>
        {
            Exceptions.Clear();
            Application.logMessageReceived += (condition, stack, type) => { if (type == LogType.Exception) Exceptions.Add(condition); };
            if (prefs != null) prefs();
        });
    }

    // The game scene with the tutorial already done, so time runs from the first frame.
    public static void Game(System.Action prefs = null)
    {
        Start("game", () => { PlayerPrefs.SetInt("tutor", 1); if (prefs != null) prefs(); });
    }

    public static PlayerController Player { get { return PlayerController.Instance; } }

    public static GameManager Gm { get { return GameManager.Instance; } }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
