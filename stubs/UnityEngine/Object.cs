// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform. The hierarchy and activation live here; the frame loop and lifecycle calls are in Host/Engine.cs.
using System.Collections;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Does nothing here; Unity marks the object so that it survives the loading of another
        /// scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, destroyed, destroying;

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform in this stub, where Unity gives a new
            // GameObject a plain Transform.
            Attach(new RectTransform());
            Engine.roots.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed &&
            (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !prefab && Engine.roots.Contains(this));

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Engine.AddComponent(this, new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject FindWithTag(string tag) => Engine.FindWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles
        {
            get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
            set => euler = value;
        }
        static float Wrap(float a) => ((a % 360) + 360) % 360;

        public Vector3 position
        {
            // Adds the parent's position only, ignoring the parent's rotation and scale, which
            // Unity applies to the local position.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (value == parentTransform) return;
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else Engine.roots.Add(gameObject);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, around the world position.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // Places the corners around the world position as if the pivot were at the centre,
            // ignoring rotation and scale; Unity's corners follow the pivot and the full
            // transform.
            Vector3 p = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = new Vector3(p.x - w, p.y - h, p.z);
            corners[1] = new Vector3(p.x - w, p.y + h, p.z);
            corners[2] = new Vector3(p.x + w, p.y + h, p.z);
            corners[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }
}
