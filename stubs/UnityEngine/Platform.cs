// Stand-in for the Unity engine's platform services: Time, Debug, PlayerPrefs (in memory),
// Application (its network state set by the host), Input (set by the host), Screen, Handheld,
// SleepTimeout and their enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        internal static float deltaTimeValue;

        public static float time { get { return (float)Engine.time; } }

        public static float deltaTime { get { return deltaTimeValue; } }
    }

    public static class Debug
    {
        internal static readonly List<string> logs = new List<string>();

        private static void Write(string level, object message)
        {
            string line = level + message;
            logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        /// <summary>
        /// This stub ignores the context argument and writes only the message. Unity uses the
        /// context to link the console entry to that object.
        /// </summary>
        public static void LogError(object message, Object context) { Write("Error: ", message); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T found ? found : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();

        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Nothing closes in this stub: the request is only recorded. Unity ends the player, though
        /// it ignores the call in the editor.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        /// <summary>Nothing opens: the URL is only recorded.</summary>
        public static void OpenURL(string url) { openedUrls.Add(url); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        RightArrow = 275
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Width is fixed at 1080 here and height at 1920, whatever the host does. Unity reports
        /// the actual screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }

        /// <summary>
        /// In this stub the value is only stored and has no effect. Unity applies it to the
        /// device's screen dimming.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Handheld
    {
        internal static int vibrations;

        public static void Vibrate() { vibrations++; }
    }
}
