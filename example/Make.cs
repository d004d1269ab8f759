/*
 * Builders that the example's scenes share: plain objects, UI elements and the assignment of a
 * component's private serialized field, as the Unity editor's inspector would set it.
 */
using UnityEngine;
using UnityEngine.UI;

static class Make
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // Set after parenting, so the position is relative to the parent. SetParent keeps the
        // world position, and this line then replaces it.
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        return Obj(name, parent, position).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float fill = 1f)
    {
        Image im = Add<Image>(name, parent);
        im.fillAmount = fill;
        return im;
    }

    public static Button Button(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Returns the same object, so the call can wrap a builder call, as in
    /// Make.Inactive(Label(...).gameObject).
    /// </summary>
    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets a field by reflection, private ones included, the way the inspector fills serialized
    /// fields. A misspelt name, or a private field declared on a base class of target's runtime
    /// type, gives null from GetField, and SetValue then throws.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        f.SetValue(target, value);
    }
}
