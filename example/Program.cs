/*
 * Does Unity's part for a console: registers the scenes and assets, loads the first scene, then runs
 * the player's commands from standard input: "frames N", "click OBJECT METHOD [ARG ...]" (what a
 * button's On Click does), "click BUTTON" (a tap on a Button, running what the scene wired to it)
 * and "screen" (the active Texts, and the active Images with fill and colour, as text).
 * "construction LEVEL" on the command line saves LEVEL as the construction game's "pclevel" first.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    const string Usage = "usage: frames N | click OBJECT [METHOD [ARG ...]] | screen";

    public static void Start(string scene = "menu", System.Action before = null)
    {
        EngineHost.Reset();
        GBNHZshow.Shown.Clear();
        Analytics.AnalyticsService.Events.Clear();
        EngineHost.AddScene("game", 3, GameScene.Build);
        EngineHost.AddScene("menu", 1, MenuScene.Build);
        EngineHost.AddScene("construction", 2, ConstructionScene.Build);
        EngineHost.Assets(() => { GameWorld.BuildAssets(); ConstructionScene.BuildAssets(); });
        before?.Invoke();
        Application.LoadLevel(scene);
        // The first frame loads the scene; the second starts its objects, as Unity does before any input.
        EngineHost.RunFrames(2);
    }

    // Everything printed while the command runs (the game's logs included) is returned as well.
    public static string Run(string line)
    {
        string[] w = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        TextWriter stdout = System.Console.Out;
        var copy = new StringWriter();
        System.Console.SetOut(new Tee(stdout, copy));
        try
        {
            int n;
            if (w.Length == 2 && w[0] == "frames" && int.TryParse(w[1], out n)) Frames(n);
            else if (w.Length == 2 && w[0] == "click") Tap(w[1]);
            else if (w.Length >= 3 && w[0] == "click") Click(w[1], w[2], w.Skip(3).ToArray());
            else if (w.Length == 1 && w[0] == "screen") System.Console.Write(Screen());
            else if (w.Length > 0) System.Console.WriteLine(Usage);
        }
        finally { System.Console.SetOut(stdout); }
        return copy.ToString();
    }

    public static void Frames(int n)
    {
        EngineHost.RunFrames(n);
    }

    public static void Click(string objectName, string method, params string[] args)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null) { Debug.LogError("click: no active object " + objectName); return; }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            object[] values;
            try { values = m.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray(); }
            catch (System.Exception e) { Debug.LogError("click: bad argument for " + method + ": " + e.Message); return; }
            try { m.Invoke(mb, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        Debug.LogError("click: no public method " + method + " with " + args.Length + " argument(s) on " + objectName);
    }

    // A tap on a Button runs what the scene wired to its On Click, unless it is not interactable.
    public static void Tap(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        Button b = go == null ? null : go.GetComponent<Button>();
        if (b == null) { Debug.LogError("click: no active button " + objectName); return; }
        if (!b.interactable) return;
        try { b.onClick.Invoke(); }
        catch (System.Exception e) { Debug.LogException(e); }
    }

    static object Arg(string s, System.Type t)
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (t == typeof(int)) return int.Parse(s, inv);
        if (t == typeof(float)) return float.Parse(s, inv);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t == typeof(string)) return s;
        if (t.IsEnum) return System.Enum.Parse(t, s);
        if (t == typeof(Vector2))
        {
            string[] xy = s.Split(',');
            return new Vector2(float.Parse(xy[0], inv), float.Parse(xy[1], inv));
        }
        throw new System.ArgumentException("unsupported parameter type " + t.Name);
    }

    // Only what lies under a Canvas is drawn.
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.isActiveAndEnabled && t.GetComponentInParent<Canvas>() != null) sb.Append("Text ").Append(t.gameObject.name).Append(": ").Append(t.text).Append('\n');
        foreach (Image im in Object.FindObjectsOfType<Image>())
            if (im.isActiveAndEnabled && im.GetComponentInParent<Canvas>() != null) sb.Append("Image ").Append(im.gameObject.name).Append(": fill ").Append(N(im.fillAmount))
                    .Append(" colour ").Append(N(im.color.r)).Append(',').Append(N(im.color.g)).Append(',').Append(N(im.color.b)).Append(',').Append(N(im.color.a)).Append('\n');
        return sb.ToString();
    }

    static string N(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "menu", args.Length > 1 ? () => PlayerPrefs.SetInt("pclevel", int.Parse(args[1])) : null);
        string line;
        while ((line = System.Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Run(line);
    }

    class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        public override Encoding Encoding => a.Encoding;
        public override void Write(char c) { a.Write(c); b.Write(c); }
        public override void Write(string s) { a.Write(s); b.Write(s); }
        public override void Flush() { a.Flush(); }
    }
}
