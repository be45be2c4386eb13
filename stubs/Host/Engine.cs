// Stand-in for the Unity engine's player loop: activation and the script lifecycle (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy, OnTriggerEnter), frames of 0.02 s, coroutines, BoxCollider triggers,
// GridLayoutGroup layout, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost
{
    internal static class Engine
    {
        internal const float FrameTime = 0.02f;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int frame, yields;
        internal static bool coroutinePhase;
        internal static KeyCode? keyDown, keyNext;
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<GameObject> toDestroy = new List<GameObject>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static float time => frame * FrameTime;

        internal static void Reset()
        {
            roots = new List<GameObject>();
            frame = 0;
            keyDown = keyNext = null;
            pendingStart = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            toDestroy = new List<GameObject>();
            overlaps = new HashSet<(Collider, Collider)>();
        }

        // ---- lifecycle calls: found by name along the class chain, most derived first ----

        static MethodInfo Method(Type type, string name, Type arg)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            methods[(type, name)] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name, Type arg = null) => Method(mb.GetType(), name, arg) != null;

        static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name, arg == null ? null : typeof(Collider));
            if (m == null) return;
            Guard(() => m.Invoke(mb, arg == null ? null : new[] { arg }));
        }

        /// <summary>Runs script code; an exception is printed and the run goes on, as in Unity.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Host.Exceptions.Add(e);
                Host.Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // ---- hierarchy ----

        internal static IEnumerable<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (!activeOnly || child.gameObject.active)
                    foreach (GameObject o in Subtree(child.gameObject, activeOnly)) yield return o;
        }

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject o in objects)
                foreach (Component c in o.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject o in Subtree(root, true))
                    if (o.tag == tag && o.activeInHierarchy) return o;
            return null;
        }

        internal static Component AddComponent(GameObject go, Component c)
        {
            go.Attach(c);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Enable(mb);
            return c;
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Call(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (was == go.activeInHierarchy) return;
            List<GameObject> changed = new List<GameObject>(Subtree(go, true));
            foreach (GameObject o in changed)
                foreach (Component c in o.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || o.activeInHierarchy != value) continue;
                    if (value) Enable(mb);
                    else if (mb.awoken)
                    {
                        coroutines.ForEach(r => { if (r.owner == mb) r.stopped = true; });
                        if (mb.enabled) Call(mb, "OnDisable");
                    }
                }
        }

        // ---- Instantiate: a deep copy whose references into the original point into the copy ----

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.active = false;
            SetActive(copy, original.active);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, active = from.active };
            map[from] = to;
            if (parent != null) to.transform.parent = parent;
            var ft = (RectTransform)from.transform;
            var tt = (RectTransform)to.transform;
            tt.localPosition = ft.localPosition;
            tt.localEulerAngles = ft.localEulerAngles;
            tt.localScale = ft.localScale;
            tt.sizeDelta = ft.sizeDelta;
            map[ft] = tt;
            foreach (Component c in from.components)
                if (!(c is Transform)) map[c] = to.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in from.transform.children) CopyTree(child.gameObject, tt, map);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private and non-serialized ones included, while
            // Unity's Instantiate carries over only serialized fields; a generic list becomes a
            // new list of the same items, so its references are not redirected into the copy as
            // Unity would redirect them.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "awoken" || f.Name == "started") continue;
                    object v = f.GetValue(from);
                    if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
                        v = copy;
                    }
                    else if (v is IList list && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), list);
                    else if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    f.SetValue(to, v);
                }
        }

        // ---- Destroy: at the end of the frame ----

        internal static void Destroy(UnityEngine.Object obj)
        {
            // Only a GameObject is queued; Destroy on a component, such as a script, does nothing
            // here, while Unity removes that component at the end of the frame.
            if (obj is GameObject go && !go.destroying)
            {
                go.destroying = true;
                toDestroy.Add(go);
            }
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            // A component passed here is likewise left in place, unlike Unity's DestroyImmediate,
            // which removes it.
            if (!(obj is GameObject go) || go.destroyed) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            foreach (GameObject o in Subtree(go, false))
            {
                foreach (Component c in o.components)
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                o.destroyed = true;
            }
        }

        static bool Destroying(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.destroying) return true;
            return false;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Host.Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.stopped = true; return; }
            c.order = ++yields;
            object y = c.routine.Current;
            c.resumeTime = y is WaitForSeconds w ? time + w.seconds - 0.0001f : 0;
            c.resumeFrame = y is WaitForEndOfFrame && !coroutinePhase ? frame : frame + 1;
        }

        // ---- one frame ----

        internal static void Frame()
        {
            frame++;
            coroutinePhase = false;
            keyDown = keyNext;
            keyNext = null;

            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> starting = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in starting)
                    if (!mb.started && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
            }

            foreach (GameObject root in roots.ToArray())
                foreach (MonoBehaviour mb in Scripts(Subtree(root, true)))
                    if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");

            coroutinePhase = true;
            // Waits that began first end first.
            foreach (Coroutine c in coroutines.OrderBy(c => c.order).ToArray())
                if (!c.stopped && frame >= c.resumeFrame && time >= c.resumeTime)
                {
                    if (c.owner.gameObject.activeInHierarchy) Step(c);
                    else c.stopped = true;
                }
            coroutines.RemoveAll(c => c.stopped);

            // Triggers are checked once per frame, after Update and the coroutines, whereas Unity
            // runs physics and OnTriggerEnter in fixed steps before Update.
            Triggers();
            Layout();

            List<GameObject> destroying = toDestroy;
            toDestroy = new List<GameObject>();
            foreach (GameObject go in destroying) DestroyNow(go);
            keyDown = null;
        }

        static void Triggers()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject o in Subtree(root, true))
                    if (o.activeInHierarchy && !Destroying(o) && o.GetComponent<BoxCollider>() is BoxCollider b) boxes.Add(b);
            var now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider a in boxes)
            {
                List<MonoBehaviour> listeners = Scripts(new[] { a.gameObject }).FindAll(mb => Has(mb, "OnTriggerEnter", typeof(Collider)));
                if (listeners.Count == 0) continue;
                foreach (BoxCollider b in boxes)
                {
                    if (a == b) continue;
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Overlap is tested on x and y only, from the box sizes alone, ignoring z,
                    // scale and rotation; neither a Rigidbody nor isTrigger is needed, though
                    // Unity sends OnTriggerEnter only with a Rigidbody on one side and isTrigger
                    // set on one.
                    if (Math.Abs(pa.x - pb.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(pa.y - pb.y) >= (a.size.y + b.size.y) / 2) continue;
                    now.Add((a, b));
                    if (!overlaps.Contains((a, b)))
                        foreach (MonoBehaviour mb in listeners) Call(mb, "OnTriggerEnter", b);
                }
            }
            overlaps = now;
        }

        static void Layout()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject o in Subtree(root, true))
                {
                    GridLayoutGroup grid = o.GetComponent<GridLayoutGroup>();
                    if (grid == null || !grid.enabled || !o.activeInHierarchy) continue;
                    // Children are stacked in one column from the top at x = 0, y = -i × (cell
                    // height + spacing), so 110-high cells with spacing 10 sit at 0, -120, -240;
                    // Unity's GridLayoutGroup also fills across by cell width and honours padding,
                    // alignment and constraints.
                    int i = 0;
                    foreach (Transform child in o.transform.children)
                        if (child.gameObject.active && !child.gameObject.destroying) child.localPosition = new Vector3(0, -i++ * (grid.cellSize.y + grid.spacing.y), 0);
                }
        }
    }
}
