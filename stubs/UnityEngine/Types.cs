/*
 * Stand-in for the Unity engine (UnityEngine), which no registry serves: the value types, static
 * services and built-in components the game's scripts call, with only the members they use.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static float Distance(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>max is exclusive; returns min when max is not above it.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so this never returns max, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>Frame time; realtimeSinceStartup advances by each frame's unscaled step.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Unity reads this from the real clock, so it moves on even within a frame; here it
        /// changes only when Advance runs.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float unscaled)
        {
            deltaTime = unscaled * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaled;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1f; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int loadedLevel { get; private set; }
        /// <summary>
        /// Unity's is read-only and reports the device's real connection; here it is a settable
        /// value.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void LoadLevel(int index)
        {
            // Only the index is recorded and logged; unlike Unity, no scene is loaded and no
            // objects are replaced.
            loadedLevel = index;
            Debug.Log("Application.LoadLevel(" + index + ")");
        }
        internal static void Reset() { loadedLevel = 0; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Key-value preferences, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public abstract class PropertyAttribute : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>An orthographic camera: screen pixels map onto orthographicSize around its position.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// These are fixed, settable numbers here; Unity's are read-only and follow the real render
        /// target.
        /// </summary>
        public int pixelWidth = 1280, pixelHeight = 720;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main { get { return (Camera)EngineHost.Find(typeof(Camera), "MainCamera"); } }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float height = 2f * orthographicSize, width = height * pixelWidth / pixelHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x / pixelWidth - 0.5f) * width, p.y + (screen.y / pixelHeight - 0.5f) * height, p.z + screen.z);
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        /// <summary>Shader properties; the default sprite shader has _Color, a text shader may not.</summary>
        public readonly HashSet<string> properties = new HashSet<string> { "_Color" };
        public Material() { }
        public Material(Material source) { color = source.color; properties = new HashSet<string>(source.properties); }
        public bool HasProperty(string propertyName) { return properties.Contains(propertyName); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;
        /// <summary>As in Unity, the first read makes this renderer its own copy of sharedMaterial.</summary>
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material()); }
            set { instance = value; }
        }
    }

    public class Collider2D : Component { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Unity's LoadImage also takes JPG data and loads the pixels, not just the size.
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }
}

// The game's scripts import these namespaces without using a type from them.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
