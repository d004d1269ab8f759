// Stand-in for Unity's GameObject (the engine isn't here): components, activity, tags, Find.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool isAsset;
        internal bool active = true;

        /// <summary>
        /// Any string can be assigned here; Unity's tag setter throws when the tag isn't defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this };
            components.Add(tr);
            Engine.Register(this);
        }
        internal GameObject(string name, bool noTransform) { this.name = name; Engine.Register(this); }

        public GameObject gameObject => this;
        // A destroyed object's transform can't be reached, as in Unity.
        public Transform transform => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr._parent is null || tr._parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.RefreshTree(this);
        }

        /// <summary>
        /// A plain string compare; Unity logs an error when the tag isn't defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(System.Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t is not null; t = t._parent)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (c is T t) list.Add(t);
            foreach (var ch in tr.children) ch.go.Collect(list, includeInactive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(System.Type type)
        {
            foreach (RequireComponentAttribute r in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return type.IsInstanceOfType(tr) ? tr : null;
            }
            var comp = (Component)System.Activator.CreateInstance(type, true);
            comp.go = this;
            components.Add(comp);
            if (comp is MonoBehaviour m) Engine.Refresh(m);
            return comp;
        }

        void ReplaceTransform(Transform n)
        {
            var old = tr;
            n.go = this;
            n._parent = old._parent;
            n.children = old.children;
            n.localPosition = old.localPosition;
            n.localRotation = old.localRotation;
            n.localScale = old.localScale;
            if (old._parent is not null) old._parent.children[old._parent.children.IndexOf(old)] = n;
            foreach (var ch in n.children) ch._parent = n;
            components[components.IndexOf(old)] = n;
            tr = n;
            old.destroyed = true;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also accepts a path of parent and child
            // names joined by '/'.
            foreach (var go in Engine.ActiveObjects()) if (go.name == name) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.ActiveObjects()) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
