// Stand-in for Unity's runtime services: Time, Input, Application, Screen, Debug, PlayerPrefs (kept in a text
// file), Resources (read from the Resources/ folder beside the game's assembly, prefabs registered by the scene),
// WWW and AssetBundle (files read at once), the asset types, coroutine yields and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityHost;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float realtimeSinceStartup => Engine.time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keyDown == key;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 here; Unity gives the current screen or window height in pixels.
        /// </summary>
        public static int height => 1080;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only sets Host.QuitRequested, which ends Host.Run's read loop and Host.Wait's frames;
        /// Unity closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// Prints the address to the log instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString());
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
    }

    /// <summary>Kept in the file named by PLAYERPREFS_FILE, else playerprefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        internal static void Reset() => values = null;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = Unescape(p[2]);
                        values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != "" ? f : "playerprefs.txt";
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void Save()
        {
            var b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }

        static T Get<T>(string key, T fallback) => Values.TryGetValue(key, out object v) && v is T t ? t : fallback;
        /// <summary>
        /// Writes the whole file on every change; Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            Object asset = null;
            if (File.Exists(file + ".txt")) asset = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (File.Exists(file + ".json")) asset = new TextAsset(File.ReadAllText(file + ".json"));
            else if (File.Exists(file + ".png")) asset = Sprite.Create(new Texture2D(), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            else if (File.Exists(file + ".wav")) asset = new AudioClip { length = AudioClip.WavLength(File.ReadAllBytes(file + ".wav")) };
            if (asset == null) return null;
            asset.name = name;
            return loaded[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Does nothing here; Unity frees assets that nothing references any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture2D : Object { }

    public class Material : Object { }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores the texture, rect and pivot and returns an empty sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Seconds of sound: the data chunk's size over the fmt chunk's byte rate.</summary>
        internal static float WavLength(byte[] wav)
        {
            int byteRate = 0, data = 0;
            for (int i = 12; i + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, i + 16);
                if (id == "data") data = size;
                i += 8 + size + (size & 1);
            }
            return byteRate == 0 ? 0 : (float)data / byteRate;
        }
    }

    /// <summary>The file's text as its main asset; LoadAllAssets gives a blank texture, then that text.</summary>
    public class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }
        public Object[] LoadAllAssets() => new Object[] { new Texture2D(), mainAsset };
        /// <summary>
        /// Does nothing here; Unity frees the bundle and, when asked, the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Reads a file:// address at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            // Reads only local files, at once in the constructor; Unity's WWW downloads any URL
            // asynchronously, so its isDone starts false.
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }
        public byte[] bytes { get; }
        public string error { get; }
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public bool isDone => true;
        public float progress => 1;
        public AssetBundle assetBundle => bytes == null ? null : new AssetBundle { mainAsset = new TextAsset(text) };
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal int resumeFrame, order;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SelectionBase : Attribute { }
}
