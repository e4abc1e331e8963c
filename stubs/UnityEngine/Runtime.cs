// Stand-in for Unity's value types and runtime services (UnityEngine): vectors, colours, time,
// input, the log, Application, Resources, attributes and assets. Plain data; the settings are
// environment variables named where they are read.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// A fixed 0.02 s that any code can overwrite, unlike Unity, where deltaTime is read-only
        /// and measured anew each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly System.Collections.Generic.HashSet<KeyCode> down = new System.Collections.Generic.HashSet<KeyCode>();
        /// <summary>
        /// True only for keys that code has put into the down set; nothing is read from a keyboard,
        /// unlike Unity, which reports the key pressed this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        static void Write(object message, LogType type)
        {
            Console.WriteLine(type + ": " + message);
            Application.Raise(message + "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>Setting: UNITY_PERSISTENT_DATA_PATH, else a folder under the temp folder.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "player-data");

        internal static void Raise(string condition, LogType type) => logMessageReceived?.Invoke(condition, Environment.StackTrace, type);

        /// <summary>
        /// Only clears Host.running, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => Host.running = false;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL (no browser here): " + url);
    }

    public static class Resources
    {
        /// <summary>The PNG files of a folder under Resources beside the build, by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            // Each result gets only its name from the file name and no image data is read, unlike
            // Unity, which loads the assets themselves.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder, "*.png").OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => new T { name = Path.GetFileNameWithoutExtension(file) }).ToArray();
        }

        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class Texture : Object
    {
    }

    public sealed class BoxCollider : Behaviour
    {
    }

    public sealed class Animator : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
