// Stand-in of Unity's UnityEngine API (plain, no renderer or physics simulation): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDead;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        // Unity's null: a destroyed object compares equal to null and is false as a bool.
        static bool Dead(Object o) => o is null || o.isDead;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is null ? isDead : o is Object ob && this == ob;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => isDead ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Only a GameObject carrying a builder, which marks a prefab, can be copied here, and any
        /// other live Object throws NotSupportedException; Unity's Instantiate copies any Object,
        /// including scene objects and components.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (Dead(original)) throw new ArgumentException("The thing you want to instantiate is null.");
            if (original is GameObject g && g.builder != null) return Engine.Build(g);
            throw new NotSupportedException("Instantiate: only prefabs from Resources.Load can be copied (" + original.name + ")");
        }
        public static void Destroy(Object obj) { if (!Dead(obj)) Engine.QueueDestroy(obj); }
        /// <summary>
        /// The body is empty here, so the call has no effect; in Unity it keeps the target alive
        /// when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.Objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal Func<GameObject> builder; // set on prefabs only
        internal bool inScene;
        bool active = true;
        public Transform transform { get; }
        public int layer;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.AddObject(this);
        }

        /// <summary>
        /// Compares the whole name only, so a slash-separated path never matches a child; Unity's
        /// GameObject.Find reads a name containing '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.Objects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            Engine.AddComponent(c);
            return c;
        }
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        // Active objects only, this one included.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list) where T : Component
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components) if (c is T x) list.Add(x);
            foreach (Transform ch in t.children) Collect(ch, list);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public GUIText guiText => GetComponent<GUIText>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, new[] { value }, false);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awakeDone;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public Camera camera => gameObject.camera;
        public GUIText guiText => gameObject.guiText;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool startDone;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
    }
}
