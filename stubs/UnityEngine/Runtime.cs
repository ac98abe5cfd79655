// Stand-in for Unity's runtime services: Time, Input (set by the host), Application, PlayerPrefs (kept in a file
// under persistentDataPath), Debug, Screen, Cursor, LayerMask and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta;
        public static float time, unscaledTime, fixedTime, timeSinceLevelLoad;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Sums the frame steps given to Advance, so it follows simulated frames, not the wall
        /// clock that Unity's realtimeSinceStartup reads.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Reset()
        {
            time = unscaledTime = fixedTime = timeSinceLevelLoad = scaledDelta = 0f;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            timeSinceLevelLoad += scaledDelta;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPlus = 270, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    /// <summary>Input as the host sets it: a button or key held now is Down on the first frame it is held.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition;

        // ---- host side ----
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool pressed) { if (pressed) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) { SetButton("key:" + key, pressed); }
        public static void SetMouseButton(int button, bool pressed) { SetButton("mouse:" + button, pressed); }
        public static void ReleaseAll() { held.Clear(); axes.Clear(); }

        internal static void Reset() { ReleaseAll(); before.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (string h in held) if (!before.Contains(h)) down.Add(h);
            foreach (string b in before) if (!held.Contains(b)) up.Add(b);
            before.Clear();
            before.UnionWith(held);
        }

        // ---- game side ----
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Gives only the sign of the axis value, for example 1 for 0.3, whereas Unity's raw axis
        /// keeps fractional values from analog input.
        /// </summary>
        public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        /// <summary>
        /// A button name never set gives false here, and GetAxis gives 0 for an unknown axis, while
        /// Unity throws an ArgumentException for a button or axis not defined in its input
        /// settings.
        /// </summary>
        public static bool GetButton(string name) => before.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKey(KeyCode key) => GetButton("key:" + key);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key:" + key);
        public static bool GetKeyUp(KeyCode key) => GetButtonUp("key:" + key);
        public static bool GetKey(string key) => GetKey(KeyName(key));
        public static bool GetKeyDown(string key) => GetKeyDown(KeyName(key));
        public static bool GetKeyUp(string key) => GetKeyUp(KeyName(key));
        public static bool GetMouseButton(int button) => GetButton("mouse:" + button);
        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse:" + button);
        public static bool GetMouseButtonUp(int button) => GetButtonUp("mouse:" + button);
        public static bool anyKey => before.Count > 0;
        public static bool anyKeyDown => down.Count > 0;

        static KeyCode KeyName(string key)
        {
            string k = key.Replace(" ", "");
            if (k.Length == 1 && char.IsDigit(k[0])) return KeyCode.Alpha0 + (k[0] - '0');
            return k switch
            {
                "up" => KeyCode.UpArrow, "down" => KeyCode.DownArrow, "left" => KeyCode.LeftArrow, "right" => KeyCode.RightArrow,
                "enter" => KeyCode.Return, "escape" => KeyCode.Escape, "space" => KeyCode.Space,
                _ => Enum.TryParse(k, true, out KeyCode c) ? c : throw new ArgumentException("Input Key named: " + key + " is unknown")
            };
        }
    }


    public static class Application
    {
        /// <summary>Where PlayerPrefs and the game's files live; the host sets it.</summary>
        public static string persistentDataPath { get; set; }
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static void Quit() { Engine.quit = true; }
        [Obsolete("Use SceneManager.GetActiveScene")] public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        [Obsolete("Use SceneManager.GetActiveScene")] public static string loadedLevelName => SceneManager.GetActiveScene().name;
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath ?? Path.GetTempPath(), "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reset() { values = null; loadedFrom = null; }

        static void Set(string key, object value)
        {
            JsonElement e = JsonSerializer.SerializeToElement(value);
            if (Values.TryGetValue(key, out JsonElement old) && old.GetRawText() == e.GetRawText()) return;
            Values[key] = e;
            // Every real change rewrites the whole file at once, unlike Unity, which holds changes
            // in memory until Save is called or the application quits.
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "f"); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            if (!Values.TryGetValue(key, out JsonElement e) || e.ValueKind != JsonValueKind.String) return defaultValue;
            string s = e.GetString();
            return s.EndsWith("f") ? float.Parse(s.TrimEnd('f'), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            if (!Values.TryGetValue(key, out JsonElement e) || e.ValueKind != JsonValueKind.String) return defaultValue;
            string s = e.GetString();
            return s.StartsWith("s") ? s.Substring(1) : defaultValue;
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every message logged this run, for the host to read.</summary>
        public static readonly List<(LogType type, string message)> messages = new List<(LogType, string)>();
        public static bool echo = true;

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            messages.Add((type, text));
            if (echo) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable, whereas Unity's Screen.width and height are
        /// read-only and report the actual display.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Layer names that are not built in take the next free layer from 8 on, as a project's settings would.</summary>
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            while (names.Count < 8) names.Add("");
            // Unity's NameToLayer returns -1 for a name not defined in the project; here the list
            // grows by one per new name, so a second new name gets 9.
            names.Add(name);
            return names.Count - 1;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
