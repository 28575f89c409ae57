// Stand-in for Unity's Resources, Input, KeyCode, PlayerPrefs, Application, Debug and the script attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        // GameObjects (and their components) come from Engine.MakePrefab; anything else is a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return Engine.prefabs.TryGetValue(path, out var g) ? g as T ?? g.GetComponent<T>() : null;
            // Any type other than GameObject or Component gets a cached placeholder named after
            // the path, so this never returns null for a missing asset, unlike Unity, which
            // returns null when nothing is found at the path.
            if (!cache.TryGetValue((type, path), out var o))
            {
                o = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
                o.name = path;
                cache[(type, path)] = o;
            }
            return (T)o;
        }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32,
        X = 120, Z = 122,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// Only button 0 is modelled here, so every other button always gives false, unlike Unity,
        /// which reports all mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouse;
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        /// <summary>
        /// Does nothing, and values live only in memory for this run, unlike Unity, which writes
        /// them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Write("OpenURL: " + url);
        public static void Quit() { Debug.Write("Quit"); Engine.quit = true; }
    }

    public static class Debug
    {
        internal static void Write(string line)
        {
            Console.WriteLine(line);
            Engine.log.Add(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception.StackTrace);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null) =>
            types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
