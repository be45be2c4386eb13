// Stand-in for the Unity player that runs a scene: takes the scene the example builds, runs frames and reads
// the player's input, one command a line (wait, click, drag, slide, key, show), until Application.Quit or the
// end of the input. Tests drive the same host from code, a fresh scene each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityHost
{
    public static class Host
    {
        public static bool QuitRequested { get; internal set; }
        public static List<string> Log { get; private set; } = new List<string>();
        public static List<Exception> Exceptions { get; private set; } = new List<Exception>();

        internal static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>A fresh scene: objects, time, tweens, loaded resources and prefs cleared (prefs are read again from their file).</summary>
        public static void NewScene()
        {
            Engine.Reset();
            DG.Tweening.DOTween.Reset();
            Resources.loaded.Clear();
            PlayerPrefs.Reset();
            QuitRequested = false;
            Log = new List<string>();
            Exceptions = new List<Exception>();
        }

        /// <summary>Registers a prefab under its Resources path; it leaves the scene until instantiated.</summary>
        public static void Register(string path, GameObject prefab)
        {
            prefab.transform.parent = null;
            Engine.roots.Remove(prefab);
            prefab.prefab = true;
            Resources.loaded[path] = prefab;
        }

        public static void Frame() => Engine.Frame();

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !QuitRequested; i++) Engine.Frame();
        }

        /// <summary>PATH begins with a root object's name; the rest is found as Transform.Find finds it.</summary>
        public static GameObject Find(string path)
        {
            foreach (GameObject root in Engine.roots)
            {
                if (path == root.name) return root;
                if (path.StartsWith(root.name + "/") && root.transform.Find(path.Substring(root.name.Length + 1)) is Transform t) return t.gameObject;
            }
            return null;
        }

        /// <summary>Invokes a button's onClick; gives the reason when it can't be clicked, else null.</summary>
        public static string Click(string path)
        {
            GameObject go = Find(path);
            Button button = go?.GetComponent<Button>();
            if (button == null) return "no button at " + path;
            if (!go.activeInHierarchy) return path + " is not active";
            if (!button.interactable) return path + " is not interactable";
            Engine.Guard(button.onClick.Invoke);
            return null;
        }

        /// <summary>Begin-drag, drag and end-drag handlers of the object, the pointer at screen point (x, y).</summary>
        public static void Drag(string path, float x, float y)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) { Print("can't drag " + path); return; }
            var data = new PointerEventData { position = new Vector2(x, y) };
            foreach (Component c in go.components.ToArray()) if (c is IBeginDragHandler h) Engine.Guard(() => h.OnBeginDrag(data));
            foreach (Component c in go.components.ToArray()) if (c is IDragHandler h) Engine.Guard(() => h.OnDrag(data));
            foreach (Component c in go.components.ToArray()) if (c is IEndDragHandler h) Engine.Guard(() => h.OnEndDrag(data));
        }

        public static void Slide(string path, float value)
        {
            Slider slider = Find(path)?.GetComponent<Slider>();
            if (slider == null) Print("no slider at " + path);
            else Engine.Guard(() => slider.value = value);
        }

        public static void Key(KeyCode key) => Engine.keyNext = key;

        /// <summary>The object and all under it, a line each.</summary>
        public static string Show(string path)
        {
            GameObject go = Find(path);
            if (go == null) return "nothing at " + path;
            var b = new StringBuilder();
            Describe(go, 0, b);
            return b.ToString().TrimEnd('\n');
        }

        static void Describe(GameObject go, int depth, StringBuilder b)
        {
            b.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) b.Append(" (off)");
            if (go.GetComponent<Text>() is Text text) b.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) b.Append(" sprite=").Append(sprite.name);
            if (go.GetComponent<Button>() is Button button && !button.interactable) b.Append(" not-interactable");
            if (go.GetComponent<Slider>() is Slider slider) b.Append(" value=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
            if (go.GetComponent<AudioSource>() is AudioSource audio)
                b.Append(" clip=").Append(audio.clip?.name ?? "none").Append(" volume=").Append(audio.volume.ToString(CultureInfo.InvariantCulture)).Append(audio.isPlaying ? " playing" : " stopped");
            b.Append(" at ").Append(go.transform.localPosition).Append('\n');
            foreach (Transform child in go.transform.children) Describe(child.gameObject, depth + 1, b);
        }

        /// <summary>Runs one command line; each command is followed by one frame. A PATH may hold spaces.</summary>
        public static void Command(string line)
        {
            int hash = line.IndexOf('#');
            string[] p = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return;
            string Path(int trailing) => string.Join(" ", p, 1, p.Length - 1 - trailing);
            float F(int fromEnd) => float.Parse(p[p.Length - fromEnd], CultureInfo.InvariantCulture);
            string message = null;
            try
            {
                switch (p.Length > 1 ? p[0] : "")
                {
                    case "wait": Wait(F(1)); return;
                    case "click": message = Click(Path(0)); break;
                    case "drag": Drag(Path(2), F(2), F(1)); break;
                    case "slide": Slide(Path(1), F(1)); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); break;
                    case "show": message = Show(Path(0)); break;
                    default: message = "unknown command: " + line; break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                message = "bad command: " + line;
            }
            if (message != null) Print(message);
            Frame();
        }

        public static void Run(TextReader input)
        {
            Frame();
            string line;
            while (!QuitRequested && (line = input.ReadLine()) != null) Command(line);
        }
    }
}
