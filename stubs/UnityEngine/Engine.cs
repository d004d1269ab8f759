// Stand-in for Unity's player loop (the engine isn't here): object registry, messages, frames, coroutines,
// Destroy, Instantiate and scene loading.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class SceneEntry { internal string name; internal int index; internal System.Action build; }

        internal static List<GameObject> scene = new List<GameObject>(), assets = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<SceneEntry> scenes = new List<SceneEntry>();
        internal static SceneEntry activeScene, pendingScene;
        internal static bool inAssets, hold;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(System.Type, string), (MethodInfo, bool)> methods = new Dictionary<(System.Type, string), (MethodInfo, bool)>();

        internal static void Reset()
        {
            // What was there is gone for good: references kept elsewhere (singletons) now read as null.
            foreach (var go in scene.Concat(assets))
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            scene.Clear(); assets.Clear(); pendingDestroy.Clear(); scenes.Clear(); coroutines.Clear();
            activeScene = pendingScene = null;
            inAssets = hold = false;
        }

        internal static void Register(GameObject go)
        {
            go.isAsset = inAssets;
            (inAssets ? assets : scene).Add(go);
        }

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in scene) if (!go.destroyed && go.activeInHierarchy) list.Add(go);
            return list;
        }

        // ---- messages ----
        static (MethodInfo, bool) Method(System.Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = (m, m.GetParameters().Length == 1); break; }
            return methods[(type, name)] = found;
        }

        static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var (m, hasArg) = Method(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, hasArg ? new[] { arg } : null, null); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Call(m, message, arg);
        }

        // Awake on first activity, then OnEnable/OnDisable to match active-and-enabled.
        internal static void Refresh(MonoBehaviour m)
        {
            var go = m.go;
            if (hold || go.isAsset || m.destroyed || go.destroyed) return;
            bool act = go.activeInHierarchy;
            if (!act) StopCoroutines(m, null);
            if (act && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
                if (m.destroyed) return;
                act = go.activeInHierarchy;
            }
            bool want = act && m.enabled;
            if (want && !m.live) { m.live = true; Call(m, "OnEnable"); }
            else if (!want && m.live) { m.live = false; Call(m, "OnDisable"); }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (hold || go.isAsset) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour m) Refresh(m);
            foreach (var ch in go.tr.children.ToArray()) RefreshTree(ch.go);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (System.Exception e) { Debug.LogException(e); c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.t + w.seconds;
            else if (c.wait is WaitForSecondsRealtime r) c.until = Time.ut + r.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.frame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.t >= c.until - 1e-5;
                case WaitForSecondsRealtime _: return Time.ut >= c.until - 1e-5;
                // Anything else yielded, such as null, a Coroutine, WaitForEndOfFrame or another
                // IEnumerator, resumes on the next frame; Unity waits for a yielded Coroutine to
                // finish, runs a yielded IEnumerator as a nested coroutine and resumes
                // WaitForEndOfFrame late in the same frame.
                default: return true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- frame ----
        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in scene)
                if (!go.destroyed)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour m && m.live) list.Add(m);
            return list;
        }

        static bool EnsureStarted(MonoBehaviour m)
        {
            if (!m.live || m.destroyed) return false;
            if (!m.started) { m.started = true; Call(m, "Start"); }
            return m.live && !m.destroyed;
        }

        internal static void Frame()
        {
            // A Destroy from a click between frames belongs to the frame before, as a button's On Click does in Unity.
            FlushDestroys();
            Time.Advance();
            foreach (var m in Live()) EnsureStarted(m);
            // Fixed steps, and the physics with them, stop while time is frozen, as in Unity.
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame while timeScale is above zero; Unity
                // runs it as often as accumulated scaled time allows, so at timeScale 0.5 Unity
                // calls it every other frame while this calls it every frame.
                foreach (var m in Live()) if (EnsureStarted(m)) Call(m, "FixedUpdate");
                PhysicsWorld.Step();
            }
            // Only Update is sent here; Unity also sends LateUpdate after every Update of the
            // frame.
            foreach (var m in Live()) if (EnsureStarted(m)) Call(m, "Update");
            foreach (var go in ActiveObjects())
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && go.activeInHierarchy)
                    {
                        try { c.EngineTick(); }
                        catch (System.Exception e) { Debug.LogException(e); }
                    }
            RunCoroutines();
            foreach (var m in Live()) EnsureStarted(m);   // what this frame created starts before the next one
            EndOfFrame();
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void EndOfFrame()
        {
            FlushDestroys();
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }

        static void LoadNow(SceneEntry s)
        {
            foreach (var go in scene.ToArray())
                if (!go.destroyed && go.tr._parent is null) DestroyNow(go);
            scene.Clear();
            activeScene = s;
            hold = true;
            try { s.build(); }
            finally { hold = false; }
            foreach (var go in scene.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour m) Refresh(m);
        }

        internal static void QueueLoad(string name, int index)
        {
            var s = scenes.Find(e => name != null ? e.name == name : e.index == index);
            if (s == null) Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = s;
        }

        // ---- destroy ----
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Collect(g, all);
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour m && m.live) { m.live = false; Call(m, "OnDisable"); }
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                g.tr._parent?.children.Remove(g.tr);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m, null); }
                    (x.isAsset ? assets : scene).Remove(x);
                }
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity refuses too but logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour m)
                {
                    if (m.live) { m.live = false; Call(m, "OnDisable"); }
                    if (m.awoken) Call(m, "OnDestroy");
                    StopCoroutines(m, null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var ch in g.tr.children) Collect(ch.go, all);
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, bool pose, Vector3 position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new System.ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(src, null, map);
            foreach (var kv in map)
                if (kv.Value is Component k) Remap(k, map);
            foreach (var kv in map)
                if (kv.Value is Component k) k.OnCloned((Component)kv.Key);
            copy.name = src.name + "(Clone)";
            var t = copy.tr;
            t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; t.localScale = src.tr.lossyScale;
            if (pose) { t.position = position; t.rotation = rotation; }
            RefreshTree(copy);
            return (Object)map[original];
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, active = s.active };
            map[s] = g;
            foreach (var c in s.components)
            {
                var k = (Component)c.CloneRaw();
                k.go = g;
                if (k is MonoBehaviour m) m.awoken = m.live = m.started = false;
                if (k is Transform t)
                {
                    g.tr = t;
                    t.children = new List<Transform>();
                    t._parent = parent;
                    parent?.children.Add(t);
                }
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var ch in s.tr.children.ToArray()) Copy(ch.go, g.tr, map);
            return g;
        }

        static void Remap(Component k, Dictionary<object, object> map)
        {
            // Only fields holding an Object directly, a one-dimensional array or a List<> are
            // pointed at the copies; Unity's Instantiate also remaps references inside nested
            // serialized classes.
            for (var t = k.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsValueType) continue;
                    var v = f.GetValue(k);
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(k, n); }
                    else if (v is System.Array a && a.Rank == 1)
                    {
                        var b = (System.Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out var n)) b.SetValue(n, i);
                        f.SetValue(k, b);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var b = (IList)System.Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < b.Count; i++)
                            if (b[i] is Object e && map.TryGetValue(e, out var n)) b[i] = n;
                        f.SetValue(k, b);
                    }
                }
        }
    }
}
