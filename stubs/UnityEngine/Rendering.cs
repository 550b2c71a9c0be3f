// Stand-in for the Unity engine's look and sound (Camera, Renderer, Material, Texture2D, TextMesh,
// LineRenderer, Mesh, Projector, Animation, AudioSource, Resources). Nothing is drawn: components keep
// their state, cameras project points to a fixed screen, and missing art loads as blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float width = 960, height = 640;
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c && c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy); }
        }

        float Focal { get { return height / 2 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(width / 2 + l.x / l.z * Focal, height / 2 + l.y / l.z * Focal, l.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 l = new Vector3(s.x - width / 2, s.y - height / 2, Focal);
            return new Ray(transform.position, transform.rotation * l);
        }

        /// <summary>Whether the point is on screen in front of this camera.</summary>
        internal bool Sees(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return s.z > 0 && s.x >= 0 && s.x <= width && s.y >= 0 && s.y <= height;
        }

        internal static Vector3 ScreenOf(Vector3 p)
        {
            Camera c = main;
            return c ? c.WorldToScreenPoint(p) : Vector3.zero;
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;
        public Material material { get { return own ?? (own = new Material { name = gameObject.name }); } set { own = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        /// <summary>Nothing is drawn, so the width has no use.</summary>
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Projector : Behaviour
    {
        public float orthographicSize = 1;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        internal string playing;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
        public AnimationState this[string name] { get { AnimationClip c = GetClip(name); return c == null ? null : new AnimationState { length = c.length }; } }
        public bool Play(string name) { if (GetClip(name) == null) return false; playing = name; return true; }
        /// <summary>
        /// The fade length is ignored and the clip switches at once, where Unity blends over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { playing = null; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device: nothing plays.</summary>
        public void Play() { }
    }

    public static class Resources
    {
        /// <summary>Art is missing: a blank placeholder named by its path.</summary>
        public static Object Load(string path) { return new Material { name = path }; }
        public static Object Load(string path, System.Type type)
        {
            // Unity's Resources.Load returns null for a path with no asset. This stub always
            // returns a new object: a Texture2D for that type and a Material for any other.
            return type == typeof(Texture2D) ? new Texture2D { name = path } : Load(path);
        }
    }
}
