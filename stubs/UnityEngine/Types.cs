// Stand-in for Unity's values, assets, components and services (UnityEngine, UnityEngine.UI,
// UnityEngine.SceneManagement) that the game's scripts call; nothing is drawn.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Vector3.ToString rounds each part to two decimals, while this stub and Vector2's
    /// print the floats unrounded.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }

        public override string ToString() => "material " + sharedMaterial?.name;
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color32 color { get; set; }

        public override string ToString() => $"\"{text}\" size {fontSize} {anchor} {color} font {font?.name}";
    }

    public static class Debug
    {
        /// <summary>
        /// Unity logs this as an error entry; this stub only writes a line prefixed "Error: " to
        /// the console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";

        public static void SetString(string key, string value) => values[key] = value;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.heldKey == key;
    }

    public static class Application
    {
        /// <summary>
        /// Unity closes the running player here; this stub only raises the host's quit flag, which
        /// the tests read.
        /// </summary>
        public static void Quit() => Engine.Quitting = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Json.NET also fills properties, dictionaries and top-level arrays, while Unity's
        /// JsonUtility fills only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }

        public override string ToString() => sprite == null ? "" : "sprite " + sprite.name;
    }

    public class Slider : Component
    {
        public float value { get; set; }

        public override string ToString() => "value " + value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The loaded scene's objects go, and the host builds the named one.</summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
