// Stand-in for the Unity engine: the frame loop and what the host sets (assets, scene builders, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in. One Frame() is a fixed 0.02 s step: input edges, Start,
    /// FixedUpdate, trigger overlaps, Update, coroutines, invokes, tweens, audio clocks, OnGUI,
    /// destroys, then a pending scene load.
    /// </summary>
    public static class Host
    {
        public const float Step = 0.02f;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> _overlaps = new HashSet<(Collider, Collider)>();
        static string _pendingScene;
        /// <summary>The thread that resets the engine and runs its frames.</summary>
        internal static System.Threading.Thread MainThread;
        static bool _deferAwake;
        static bool _held;
        static bool _wasHeld;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        /// <summary>While true, new GameObjects are assets (prefabs): outside the scene, never woken.</summary>
        public static bool MakingAssets { get; set; }

        /// <summary>Set by Application.Quit; the host's loop ends.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs the tweens each frame (the DOTween stand-in adds itself).</summary>
        public static event Action<float> TweenUpdate;

        public static string CurrentScene { get; private set; }
        public static int FrameCount { get; private set; }
        public static float Time { get; private set; }
        public static bool PointerOverUI { get; set; }
        public static Vector3 MousePosition { get; set; }
        internal static bool MouseDown { get; private set; }
        internal static bool MouseHeld => _wasHeld;
        internal static bool InGui { get; private set; }

        public static IEnumerable<GameObject> Objects => _objects.Where(go => !go.destroyed);

        public static void AddAsset(string path, Object asset) => _assets[path] = asset;

        internal static Object GetAsset(string path)
        {
            Object asset;
            _assets.TryGetValue(path, out asset);
            return asset;
        }

        public static void AddScene(string name, Action build) => _scenes[name] = build;

        public static void SetMouseButton(bool held) => _held = held;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) _keys.Add(key); else _keys.Remove(key);
        }

        internal static bool KeyHeld(KeyCode key) => _keys.Contains(key);

        /// <summary>Forgets every object, asset, scene and pending call: a fresh engine.</summary>
        public static void Reset()
        {
            MainThread = System.Threading.Thread.CurrentThread;
            foreach (GameObject go in _objects.ToList())
            {
                DestroyNow(go);
            }
            _objects.Clear();
            _assets.Clear();
            _scenes.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _overlaps.Clear();
            AudioSource.Playing.Clear();
            _pendingScene = null;
            CurrentScene = null;
            QuitRequested = false;
            MakingAssets = false;
            _held = _wasHeld = MouseDown = false;
            _keys.Clear();
            PointerOverUI = false;
            FrameCount = 0;
            Time = 0;
        }

        internal static void Register(GameObject go)
        {
            if (MakingAssets)
            {
                go.isAsset = true;
                return;
            }
            _objects.Add(go);
        }

        internal static void RequestScene(string name)
        {
            if (!_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            _pendingScene = name;
        }

        /// <summary>Loads a scene now: the old objects go (but kept ones), the builder runs, then all wake.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in _objects.Where(o => o.transform.parent is null && !o.transform.root.gameObject.keep).ToList())
            {
                DestroyNow(go);
            }
            _objects.RemoveAll(go => go.destroyed);
            Debug.Log("[scene] " + name);
            CurrentScene = name;
            _deferAwake = true;
            try
            {
                _scenes[name]();
            }
            finally
            {
                _deferAwake = false;
            }
            foreach (GameObject go in _objects.ToList())
            {
                if (go.activeInHierarchy) AwakeObject(go);
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (_deferAwake || c.gameObject.isAsset || !(c is MonoBehaviour mb) || mb.awoken)
            {
                return;
            }
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static void AwakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                AwakeComponent(c);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            AwakeObject(go);
            foreach (Transform child in go.transform.Children.ToList())
            {
                AwakeTree(child.gameObject);
            }
        }

        static List<MonoBehaviour> Live() =>
            _objects.Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.awoken && mb.enabled))
                .ToList();

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        /// <summary>Calls a message by name, private ones and base classes' too; an exception is logged.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException?.ToString());
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo found;
            if (_methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            _methods[(type, name)] = found;
            return found;
        }

        /// <summary>Runs frames for that much game time; stops early on Application.Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            MainThread = System.Threading.Thread.CurrentThread;
            MouseDown = _held && !_wasHeld;
            _wasHeld = _held;
            RunStarts();
            SendAll("FixedUpdate");
            Physics();
            RunStarts();
            SendAll("Update");
            StepCoroutines();
            RunInvokes();
            TweenUpdate?.Invoke(Step);
            AudioSource.Advance(Step);
            InGui = true;
            SendAll("OnGUI");
            InGui = false;
            // Every frame advances by exactly one fixed step. Update and FixedUpdate therefore run
            // once each per frame, unlike Unity, where their counts per frame differ with the
            // frame rate.
            Time += Step;
            FrameCount++;
            RunDestroys();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            c.lastFrame = FrameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.waitFor = c.routine.Current;
                }
                else
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e.ToString());
            }
        }

        /// <summary>
        /// A coroutine waits only on an unfinished AsyncOperation or an unfinished Coroutine. Any
        /// other yielded value, null included, resumes it on the next frame.
        /// </summary>
        static void StepCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToList())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (c.lastFrame == FrameCount
                    || (c.waitFor is AsyncOperation op && !op.isDone)
                    || (c.waitFor is Coroutine inner && !inner.done))
                {
                    continue;
                }
                Resume(c);
            }
            _coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            _invokes.Add((owner, method, Time + delay));

        static void RunInvokes()
        {
            foreach (var call in _invokes.Where(i => i.time <= Time + Step / 2).ToList())
            {
                _invokes.Remove(call);
                if (call.owner != null)
                {
                    Send(call.owner, call.method);
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                _destroys.Add((obj, Time + delay));
            }
        }

        static void RunDestroys()
        {
            foreach (var d in _destroys.Where(d => d.time <= Time).ToList())
            {
                _destroys.Remove(d);
                DestroyNow(d.obj);
            }
            _objects.RemoveAll(go => go.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    DestroyNow(c);
                }
                if (go.transform.parent != null)
                {
                    go.transform.SetParent(null, false);
                }
                go.destroyed = true;
                return;
            }
            if (obj is MonoBehaviour mb && mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>Trigger overlaps: box colliders, at least one a trigger, one object with a Rigidbody.</summary>
        static void Physics()
        {
            // Only enabled BoxColliders are tested, and rotation is ignored. Unity also sends
            // OnTriggerStay each physics step and OnCollision messages for solid colliders, and
            // this stub sends neither.
            List<BoxCollider> colliders = _objects.Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            bool[] bodies = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                BoxCollider a = colliders[i];
                if (!bodies[i]) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    BoxCollider b = colliders[j];
                    // A pair of two Rigidbody objects is looked at once, from the first of them.
                    if (a.gameObject == b.gameObject || (j < i && bodies[j])
                        || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    if (now.Add((a, b)) && !_overlaps.Contains((a, b)))
                    {
                        Trigger("OnTriggerEnter", a, b);
                    }
                }
            }
            foreach (var pair in _overlaps.Where(p => !now.Contains(p)))
            {
                if (pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Trigger("OnTriggerExit", pair.Item1, pair.Item2);
                }
            }
            _overlaps = now;
        }

        static void Trigger(string message, Collider a, Collider b)
        {
            foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.enabled) Send(mb, message, b);
            }
            foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.enabled) Send(mb, message, a);
            }
        }

        /// <summary>
        /// Instantiate: a GameObject's whole tree is copied; references into the original tree
        /// point into the copy; scripts keep their public and [SerializeField] fields; then Awake.
        /// </summary>
        internal static Object Clone(Object original)
        {
            if (original is Component component)
            {
                GameObject copy = (GameObject)Clone(component.gameObject);
                int index = component.gameObject.components.IndexOf(component);
                return copy.components[index];
            }
            if (!(original is GameObject go))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool assets = MakingAssets;
            MakingAssets = false;
            GameObject result;
            try
            {
                result = CloneTree(go, null, map);
            }
            finally
            {
                MakingAssets = assets;
            }
            result.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (result.activeInHierarchy) AwakeTree(result);
            return result;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeField = source.activeField;
            if (rect) ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.Children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (engine || (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            to.OnCloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o && map.TryGetValue(o, out mapped)) return mapped;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always the fixed 0.02 s step, whereas Unity's deltaTime is the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => Host.Step;
        public static float fixedDeltaTime => Host.Step;
        public static float time => Host.Time;
        public static int frameCount => Host.FrameCount;
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
    }

    public static class Debug
    {
        static readonly object _lock = new object();

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            lock (_lock)
            {
                Console.WriteLine(type == LogType.Error ? "[error] " + text : text);
            }
            Application.Log(text, type);
        }

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug message, from any thread.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The stack trace argument is always empty here, whereas Unity passes one.
        /// </summary>
        internal static void Log(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        /// <summary>
        /// Only sets a flag that the host's frame loop checks, whereas a Unity player shuts the
        /// application down.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, whereas Unity reports the real window or screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Resources
    {
        /// <summary>The asset the host added under that path, else null.</summary>
        public static T Load<T>(string path) where T : Object => Host.GetAsset(path) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Host.GetAsset(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.MousePosition;
        /// <summary>
        /// No touches ever exist here, so any GetTouch call throws, as Unity does for an index out
        /// of range.
        /// </summary>
        public static int touchCount => 0;

        /// <summary>
        /// Only button 0 is tracked, and right or middle buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.MouseDown;
        public static bool GetMouseButton(int button) => button == 0 && Host.MouseHeld;
        public static bool GetKey(KeyCode key) => Host.KeyHeld(key);

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }

    public static class GUI
    {
        /// <summary>True on the frame the mouse goes down inside the rect (GUI space: y from the top).</summary>
        public static bool Button(Rect position, Texture image)
        {
            Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // The image is never drawn here. The call only tests the press.
            return Host.InGui && Host.MouseDown && position.Contains(point);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Always an instance here, whereas in Unity it is null when the scene has no EventSystem.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// Reads the flag the host sets rather than testing the pointer against UI objects.
        /// </summary>
        public bool IsPointerOverGameObject() => Host.PointerOverUI;
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
