// Stand-in for Unity's rendering types (the engine isn't here): materials, textures, renderers, camera,
// render settings and gizmos only hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Font : Object { }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer owner;
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }
        // Like Unity, reading material gives this renderer its own copy the first time.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m != null && m.owner != this) sharedMaterial = m = new Material(m) { owner = this, name = m.name + " (Instance)" };
                return m;
            }
            set => sharedMaterial = value;
        }
        /// <summary>
        /// There is no getter; in Unity, reading materials gives this renderer its own copies.
        /// </summary>
        public Material[] materials { set => shared = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Terrain : Component { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; } = new Material();
        public static float ambientIntensity { get; set; } = 1f;
        internal static void Reset() { skybox = new Material(); ambientIntensity = 1f; }
    }

    public class Camera : Behaviour
    {
        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Pinhole projection, 60 degree vertical field of view: x, y in pixels, z = depth along forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width, h = Screen.height, f = h / 2f / (float)System.Math.Tan(System.Math.PI / 6);
            return new Vector3(w / 2f + p.x * f / p.z, h / 2f + p.y * f / p.z, p.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
