// Stand-in for Unity's UI components (the engine isn't here): they hold their values; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        internal override void OnCloned(Component original)
        {   // the copy keeps the listeners (as Unity copies a prefab's persistent ones)
            var e = new ButtonClickedEvent();
            e.calls.AddRange(onClick.calls);
            onClick = e;
        }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }

    /// <summary>
    /// Canvas has no members in this stub, while Unity's Canvas exposes render mode, sorting and
    /// scaling settings.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }
}
