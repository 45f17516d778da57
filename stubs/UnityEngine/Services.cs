// Stand-in for the game engine's services: time, application, input, resources, saves, camera, audio.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum TextAnchor { UpperRight }
    public enum SystemLanguage { English, Korean }
    public enum TouchPhase { Began }
    public enum KeyCode { Escape }

    /// <summary>Fixed steps of 1/30 s; deltaTime is scaled by timeScale.</summary>
    public sealed class Time
    {
        internal const float unscaledDeltaTime = 1f / 30f;
        static float scale = 1;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static float deltaTime { get { return unscaledDeltaTime * scale; } }
        internal static float time { get; private set; }

        internal static void Advance()
        {
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0;
            scale = 1;
        }
    }

    public sealed class Application
    {
        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index, false);
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(EngineHost.SceneIndex(name), false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineHost.RequestLoad(EngineHost.SceneIndex(name), true);
        }

        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get { return EngineHost.SceneName(loadedLevel); } }

        public static void Quit()
        {
            // Only logs and raises EngineHost.QuitRequested, unlike Unity, where Quit closes the
            // running application.
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, unlike Unity, which opens it in the device's browser.
            Debug.Log("OpenURL " + url);
        }

        /// <summary>Follows the machine's culture: Korean for ko, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
        }
    }

    public sealed class SystemInfo
    {
        /// <summary>Derived from the machine's name and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    internal static class Screen
    {
        /// <summary>
        /// Fixed sizes, unlike Unity's Screen, which reports the real display's width and height in
        /// pixels.
        /// </summary>
        public const int width = 720, height = 1280;
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    /// <summary>The host presses a key or touches for one frame.</summary>
    public sealed class Input
    {
        internal static readonly HashSet<string> pending = new HashSet<string>();
        internal static Vector2? pendingTouch;
        static HashSet<string> keys = new HashSet<string>();
        static Vector2? touch;

        internal static void Latch()
        {
            keys = new HashSet<string>(pending);
            pending.Clear();
            touch = pendingTouch;
            pendingTouch = null;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 answers, and only to a latched touch, unlike Unity, which reports a
            // press of any mouse button.
            return button == 0 && touch.HasValue;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name);
        }

        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            // The index is ignored and the phase is always Began, unlike Unity, which returns the
            // touch at that index with its real phase.
            return new Touch { phase = TouchPhase.Began, position = touch.Value };
        }
    }

    public sealed class Debug
    {
        /// <summary>Prints one line and keeps it in EngineHost.Log.</summary>
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Always false here, unlike Unity, which gives true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class Resources
    {
        /// <summary>A registered prefab, else a text file under the program's Resources/ folder.</summary>
        public static Object Load(string path)
        {
            Object obj;
            if (EngineHost.resources.TryGetValue(path, out obj)) return obj;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which unloads assets nothing references.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    /// <summary>Values in memory; the host may name a file that they are loaded from and saved to.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;

        /// <summary>Names the save file and loads it, if there is one.</summary>
        public static void UseFile(string path)
        {
            file = path;
            prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        internal static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        internal static string GetString(string key)
        {
            string value;
            return prefs.TryGetValue(key, out value) ? value : "";
        }

        internal static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        internal static void DeleteKey(string key)
        {
            prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }

        internal static void Reset()
        {
            prefs = new Dictionary<string, string>();
            file = null;
        }
    }

    /// <summary>One orthographic camera over a fixed 720 x 1280 screen, 1280 world units high.</summary>
    public sealed class Camera
    {
        const float height = 1280, width = height * Screen.width / Screen.height;
        static readonly Camera mainCamera = new Camera();

        public static Camera main { get { return mainCamera; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / width + 0.5f, position.y / height + 0.5f, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - 0.5f) * width, (position.y - 0.5f) * height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public sealed class AudioClip : Object
    {
        internal float length;

        /// <summary>A silent clip of that many samples.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays silently: a clip plays for its length, or until stopped when it loops.</summary>
    public sealed class AudioSource : Component
    {
        float endsAt = -1;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < endsAt); }
        }

        public void Play()
        {
            playing = true;
            endsAt = Time.time + (clip == null ? 0 : clip.length);
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
