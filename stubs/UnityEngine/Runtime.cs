// Stand-in for the Unity engine (not Unity's code): time, input, screen, application, prefs and coroutines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Host.Now; } }
        public static float deltaTime { get { return (float)Host.Step; } }
        public static float timeSinceLevelLoad { get { return (float)(Host.Now - Host.levelLoadTime); } }
    }

    public static class Debug
    {
        /// <summary>Printed only when the setting UNITY_LOG is 1.</summary>
        public static void Log(object message)
        {
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            // Unlike Unity, each error message is also added to Host.Errors, which the tests
            // check.
            Host.Errors.Add(message.ToString());
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed start values that only the host changes; Unity reports the real display.
        /// </summary>
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
        public static float dpi { get; internal set; } = 96;
        public static ScreenOrientation orientation { get; internal set; } = ScreenOrientation.Landscape;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public enum EventType { mouseDown = 0, mouseUp = 1, mouseDrag = 3, repaint = 7, layout = 8 }

    public class Event
    {
        public EventType type = EventType.repaint;
        public int clickCount;
        public int button;
        public Vector2 delta;
        public static Event current { get; internal set; } = new Event();
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int loadedLevel { get { return Host.loadedLevel; } }
        public static void LoadLevel(int index) { Host.RequestLoad(index); }
        public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }
        /// <summary>
        /// Only prints the address; Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
        /// <summary>
        /// Only sets a flag for the host to read; Unity closes the player, and ignores the call in
        /// the editor.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }

        /// <summary>There is no renderer: writes a blank 1x1 PNG under that name.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Console.WriteLine("[screenshot] " + filename);
        }
    }

    /// <summary>Kept in the file the setting UNITY_PLAYERPREFS names (PlayerPrefs.txt by default) once saved.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        /// <summary>For the host: forget what is in memory, so the next read comes from the file.</summary>
        public static void Reload() { values = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        /// <summary>
        /// Newlines become spaces here, unlike Unity, which keeps the string as given; Save writes
        /// one tab-separated line per key, so a newline would split an entry.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value.Replace("\n", " "); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal System.Collections.IEnumerator routine;
        internal MonoBehaviour owner;
        internal long resumeFrame;
        internal double resumeTime;
    }
}
