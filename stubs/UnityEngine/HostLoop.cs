// Stand-in for the engine: the host's side of it, used by example/ and tests/ only. It runs frames,
// loads the scenes that the host builds in code, copies objects, and holds what the input devices
// report. The game's scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class HostLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool deferring;
        internal static readonly List<Behaviour> deferred = new List<Behaviour>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly Queue<Action> messages = new Queue<Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static AsyncOperation loadOperation;
        internal static int loadIndex;
        internal static bool inFixedStep;
        static float fixedAccumulator;

        /// <summary>Every exception a script threw inside a frame, logged as the engine logs it.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static int ScreenWidth = 1080;
        public static int ScreenHeight = 1920;
        public static string PersistentDataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bowling");
        /// <summary>Null reads the machine's network interfaces.</summary>
        public static NetworkReachability? Reachability;
        public static int SceneIndex { get; private set; }

        // Input as the host sets it; Down/Up and keys last one frame.
        internal static Vector3 mousePosition;
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 Acceleration;

        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            if (held && !mouseHeld) mouseDown = true;
            if (!held && mouseHeld) mouseUp = true;
            mouseHeld = held;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetTouches(params Touch[] current)
        {
            touches.Clear();
            touches.AddRange(current);
        }

        public static void SetAxis(string axis, float value)
        {
            axes[axis] = value;
        }

        public static void RegisterScene(int index, Action builder)
        {
            sceneBuilders[index] = builder;
        }

        /// <summary>Runs a builder as a scene load does: Awake and OnEnable come after it has set every field.</summary>
        public static void Build(Action builder)
        {
            bool outer = !deferring;
            deferring = true;
            try
            {
                builder();
            }
            finally
            {
                if (outer)
                {
                    deferring = false;
                    Behaviour[] pending = deferred.ToArray();
                    deferred.Clear();
                    foreach (Behaviour b in pending)
                        if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) b.Activate();
                }
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds scene index.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad && !go.isAsset && !go.destroyed) go.DestroyNow();
            SceneIndex = index;
            Build(sceneBuilders[index]);
        }

        /// <summary>Marks an object as an asset (a prefab): it never runs, and copies of it do.</summary>
        public static T Asset<T>(T prefab) where T : Object
        {
            GameObject go = prefab is Component ? ((Component)(Object)prefab).gameObject : (GameObject)(Object)prefab;
            go.isAsset = true;
            go.keptOnLoad = true;
            return prefab;
        }

        /// <summary>Ends every object, kept or not, and sets time and input back: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.destroyed) go.DestroyNow();
            pendingDestroy.Clear();
            deferred.Clear();
            lock (messages) messages.Clear();
            loadOperation = null;
            Errors.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            fixedAccumulator = 0;
            mouseHeld = mouseDown = mouseUp = false;
            keysDown.Clear();
            touches.Clear();
            axes.Clear();
            Acceleration = Vector3.zero;
            Reachability = null;
        }

        /// <summary>What the engine's UnitySendMessage does: delivered on the main thread at the next frame.</summary>
        public static void QueueSendMessage(string objectName, string methodName, string message)
        {
            lock (messages)
                messages.Enqueue(() =>
                {
                    GameObject target = objects.FirstOrDefault(o => o.name == objectName && !o.destroyed);
                    if (target != null) target.SendMessage(methodName, message);
                    else Debug.LogWarning("SendMessage: no object " + objectName);
                });
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.isAsset).ToArray(); }
        }

        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Step(step);
        }

        /// <summary>One frame of step seconds of real time.</summary>
        public static void Step(float step = 1f / 60f)
        {
            Action[] pending;
            lock (messages)
            {
                pending = messages.ToArray();
                messages.Clear();
            }
            foreach (Action a in pending) Guard(a);

            Time.unscaledDeltaTime = step;
            Time.frameDeltaTime = step * Time.timeScale;
            Time.realtimeSinceStartup += step;

            foreach (Behaviour b in Live())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    CallByName(b, "Start", null);
                }

            fixedAccumulator += Time.frameDeltaTime;
            // Unity caps how much time this catch-up loop may cover in one frame
            // (Time.maximumDeltaTime), but nothing caps it here. A single Step(1) with
            // fixedDeltaTime 0.02 therefore runs FixedUpdate about 50 times in one frame.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                float fixedStep = Time.fixedDeltaTime;
                inFixedStep = true;
                Each("FixedUpdate");
                inFixedStep = false;
                fixedAccumulator -= fixedStep;
            }

            Each("Update");
            foreach (Behaviour b in Live())
                if (b is MonoBehaviour && !b.destroyed) ((MonoBehaviour)b).TickInvokes(Time.frameDeltaTime);
            foreach (Behaviour b in Live())
                if (b is MonoBehaviour && b.gameObject.activeInHierarchy && !b.destroyed)
                    foreach (Coroutine co in ((MonoBehaviour)b).coroutines.ToArray()) co.Step((MonoBehaviour)b);
            Each("LateUpdate");

            foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
            pendingDestroy.Clear();

            if (loadOperation != null)
            {
                loadOperation.progress = Math.Min(0.9f, loadOperation.progress + 0.1f);
                if (loadOperation.progress >= 0.9f && loadOperation.allowSceneActivation)
                {
                    AsyncOperation op = loadOperation;
                    loadOperation = null;
                    LoadScene(loadIndex);
                    op.progress = 1;
                    op.isDone = true;
                }
            }

            mouseDown = mouseUp = false;
            keysDown.Clear();
        }

        static Behaviour[] Live()
        {
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.transform.root.gameObject.isAsset)
                    foreach (Component c in go.components)
                        if (c is Behaviour) all.Add((Behaviour)c);
            return all.ToArray();
        }

        static void Each(string method)
        {
            foreach (Behaviour b in Live())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) CallByName(b, method, null);
        }

        internal static void Added(Behaviour b)
        {
            if (b.gameObject.activeInHierarchy) b.Activate();
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException ? e.InnerException : e;
                Errors.Add(thrown);
                Debug.LogError(thrown);
            }
        }

        /// <summary>Calls a method by name at any access level, as the engine calls script messages.</summary>
        internal static object CallByName(Component target, string methodName, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName);
            if (m == null) return null;
            object result = null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            Guard(() => result = m.Invoke(target, args));
            return result;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methodCache[key] = found;
            return found;
        }
    }
}
