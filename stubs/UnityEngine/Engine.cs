// Stand-in of Unity's UnityEngine API (plain, no renderer or physics simulation): the frame loop and messages (Engine, for the host), Time, Input, Application, Screen, PlayerPrefs, Debug, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the engine: scene, frame loop, messages by name.
    public static class Engine
    {
        class Inv { public MonoBehaviour b; public string method; public double time; public float rate; }

        static readonly List<GameObject> objects = new();
        static readonly List<MonoBehaviour> behaviours = new();
        static readonly List<Object> pending = new();
        static readonly List<Inv> invokes = new();
        static readonly List<GameObject> built = new();
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new();
        static int building;
        static double now;

        // The live GameObjects of the scene, in creation order.
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Step(float deltaTime)
        {
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)now;
            foreach (MonoBehaviour b in behaviours.Where(b => !b.startDone && b.awakeDone && Live(b)).ToList())
                if (!b.startDone && Live(b)) { b.startDone = true; Message(b, "Start"); }
            // Each Step runs FixedUpdate exactly once, then Update, and sends no LateUpdate. Unity
            // instead runs FixedUpdate on its own fixed timestep, zero or more times a frame, and
            // calls LateUpdate after Update.
            foreach (string phase in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.startDone && Live(b)) Message(b, phase);
            RunInvokes();
            while (pending.Count > 0) { Object o = pending[0]; pending.RemoveAt(0); DestroyNow(o); }
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.isDead = true; foreach (Component c in g.components) c.isDead = true; }
            objects.Clear(); behaviours.Clear(); pending.Clear(); invokes.Clear(); built.Clear();
            building = 0; now = 0;
            Time.time = 0; Time.deltaTime = 0.02f;
            Resources.Clear(); PlayerPrefs.DeleteAll(); Input.Reset(); Random.Reset();
            Application.platform = RuntimePlatform.WindowsEditor; Application.quitRequested = false; Application.openedURL = null;
            Screen.width = 800; Screen.height = 600;
        }

        // What physics would report: OnTriggerEnter/OnTriggerExit(other) on the trigger object's scripts.
        public static void SendTrigger(GameObject trigger, Collider other, bool enter) =>
            Send(trigger, enter ? "OnTriggerEnter" : "OnTriggerExit", new object[] { other }, true);

        static bool Live(MonoBehaviour b) => !b.isDead && b.enabled && b.gameObject.activeInHierarchy;

        internal static void AddObject(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
            if (building > 0) built.Add(g);
        }

        internal static void AddComponent(Component c)
        {
            if (c is MonoBehaviour b && c.gameObject.inScene) behaviours.Add(b);
            if (building == 0 && c.gameObject.activeInHierarchy) Awake(c);
        }

        static void Awake(Component c)
        {
            c.awakeDone = true;
            if (c is MonoBehaviour) Message(c, "Awake");
        }

        // Awake for the not yet awoken components of a newly active subtree.
        internal static void Wake(GameObject g)
        {
            if (building > 0 || !g.inScene || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) if (!c.awakeDone && !c.isDead) Awake(c);
            foreach (Transform t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        // Instantiate of a prefab: runs its builder; Awakes wait until the whole copy is built.
        internal static GameObject Build(GameObject prefab)
        {
            GameObject root;
            building++;
            try { root = prefab.builder(); }
            finally { building--; }
            root.name = prefab.name + "(Clone)";
            if (building == 0)
            {
                var list = built.ToList();
                built.Clear();
                foreach (GameObject g in list)
                    if (!g.isDead && g.activeInHierarchy)
                        foreach (Component c in g.components.ToArray()) if (!c.awakeDone && !c.isDead) Awake(c);
            }
            return root;
        }

        // Methods of that name, public or private, most derived type first.
        static MethodInfo[] Methods(Type t, string name)
        {
            if (cache.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (Type ty = t; ty != null; ty = ty.BaseType)
                list.AddRange(ty.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return cache[(t, name)] = list.ToArray();
        }

        // The method that takes args (none, or one that fits); with one arg a no-parameter method also does.
        static MethodInfo Pick(Type t, string name, object[] args)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(t, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (args == null) return m; none ??= m; }
                else if (args != null && (args[0] == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(args[0])))
                    return m;
            }
            return none;
        }

        static void Message(Component c, string name)
        {
            MethodInfo m = Pick(c.GetType(), name, null);
            if (m != null) Call(c, m, null);
        }

        // An exception in a script is printed and the game goes on, as in Unity.
        static void Call(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (Exception e)
            {
                Exception x = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine(x.GetType().Name + ": " + x.Message + " (in " + c.GetType().Name + "." + m.Name + ")");
            }
        }

        internal static void Send(GameObject g, string name, object[] args, bool quiet)
        {
            bool any = false;
            if (g.activeInHierarchy)
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.isDead) continue;
                    MethodInfo m = Pick(c.GetType(), name, args);
                    if (m != null) { any = true; Call(c, m, args); }
                }
            if (!any && !quiet) Debug.Log("SendMessage " + name + " has no receiver! (" + g.name + ")");
        }

        internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate)
        {
            if (Pick(b.GetType(), name, null) == null)
            {
                Debug.Log("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Inv { b = b, method = name, time = now + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour b, string name) =>
            invokes.RemoveAll(i => ReferenceEquals(i.b, b) && (name == null || i.method == name));

        static void RunInvokes()
        {
            foreach (Inv i in invokes.Where(i => i.time <= now + 1e-5).OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(i)) continue; // cancelled meanwhile
                if (i.b.isDead) { invokes.Remove(i); continue; }
                if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
                Message(i.b, i.method);
            }
        }

        internal static void QueueDestroy(Object o) { if (!pending.Contains(o)) pending.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.isDead) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Subtree(g.transform, tree);
                // OnDestroy goes to scripts that were once active (Awake ran), as in Unity.
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour && c.awakeDone && !c.isDead) Message(c, "OnDestroy");
                foreach (GameObject x in tree)
                {
                    x.isDead = true;
                    objects.Remove(x);
                    foreach (Component c in x.components) Kill(c);
                }
                Transform p = g.transform.parent;
                if (!(p is null)) p.children.Remove(g.transform);
            }
            else if (o is Transform)
                Debug.Log("Can't destroy Transform component of '" + ((Transform)o).name + "'. Destroy the game object instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour && c.awakeDone) Message(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else o.isDead = true;
        }

        static void Kill(Component c)
        {
            c.isDead = true;
            if (c is MonoBehaviour b) behaviours.Remove(b);
        }

        static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform ch in t.children) Subtree(ch, list);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable for the host; in Unity Screen.width and height are read-only and follow the
        /// real window.
        /// </summary>
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Settable here; in Unity platform is read-only and reports where the game runs.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static bool quitRequested;   // set by Quit()
        public static string openedURL;     // the last OpenURL
        /// <summary>
        /// Quit only records the request and the game goes on, whereas a Unity player closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
        /// <summary>
        /// OpenURL only remembers the text; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => openedURL = url;
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Held keys and buttons are set by the host; Down/Up compare with the previous frame.
    public static class Input
    {
        static HashSet<KeyCode> keys = new(), prevKeys = new HashSet<KeyCode>();
        static HashSet<string> buttons = new(), prevButtons = new HashSet<string>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonUp(string name) => !buttons.Contains(name) && prevButtons.Contains(name);
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
        public static void SetTouches(params Touch[] touches) => touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();

        internal static void EndFrame() { prevKeys = new HashSet<KeyCode>(keys); prevButtons = new HashSet<string>(buttons); }
        internal static void Reset()
        {
            keys.Clear(); prevKeys.Clear(); buttons.Clear(); prevButtons.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    // In memory only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// These draw nothing here; in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing here; Unity draws the cube in the Scene view while gizmos are shown.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // Prefabs registered by the host, else placeholder files under <app>/Resources.
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new();
        static readonly Dictionary<string, Object> loaded = new();

        public static void Register(string path, Func<GameObject> builder)
        {
            builders[path] = builder;
            loaded.Remove(path);
        }
        internal static void Clear() { builders.Clear(); loaded.Clear(); }

        public static Object Load(string path) => Load(path, false);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T) == typeof(Sprite)) as T;

        static Object Load(string path, bool sprite)
        {
            string key = builders.ContainsKey(path) ? path : (sprite ? "sprite:" : "") + path;
            if (loaded.TryGetValue(key, out Object o)) return o;
            if (builders.TryGetValue(path, out var b))
            {
                // The prefab itself is not in the scene; Instantiate runs the builder.
                o = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false) { builder = b };
            }
            else
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                // Only .png and .wav files are found here, and anything else loads as null, while
                // Unity loads any imported asset kept under a Resources folder.
                if (File.Exists(file + ".png")) { o = sprite ? new Sprite() : (Object)new Texture2D(); file += ".png"; }
                else if (File.Exists(file + ".wav")) { o = new AudioClip(); file += ".wav"; }
                else return null;
                o.name = Path.GetFileNameWithoutExtension(file);
            }
            return loaded[key] = o;
        }
    }
}
