// The stand-in's own addition for the host (the example program), not a Unity API: it does what the Unity
// player would do — registers scenes and resources, builds assets, resets state and runs frames.
namespace UnityEngine
{
    public static class EngineHost
    {
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            PlayerPrefs.values.Clear();
            Resources.assets.Clear();
            Application.Reset();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Random.Reset();
            PhysicsWorld.Reset();
        }

        public static void AddScene(string name, int buildIndex, System.Action build) =>
            Engine.scenes.Add(new Engine.SceneEntry { name = name, index = buildIndex, build = build });

        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;

        public static void Assets(System.Action build)
        {
            bool was = Engine.inAssets;
            Engine.inAssets = true;
            try { build(); }
            finally { Engine.inAssets = was; }
        }

        public static void Frame() => Engine.Frame();

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }
    }
}
