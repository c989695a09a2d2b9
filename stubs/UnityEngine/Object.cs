// Stand-in for the engine: its objects, GameObjects, components and their life cycle. Only what the
// game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model. Every GameObject registers with HostLoop and keeps its
    /// components in a list whose first entry is its transform. Behaviours receive Awake and
    /// OnEnable through Activate, and OnDisable and OnDestroy when they are destroyed.
    /// MonoBehaviours keep the invokes and coroutines that HostLoop advances each frame, and a
    /// destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null, as the engine's does.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component ? ((Component)(Object)original).gameObject : (GameObject)(Object)original;
            GameObject copy = Cloner.Clone(source, parent);
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.GetComponent(original.GetType());
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform t = copy is Component ? ((Component)(Object)copy).transform : ((GameObject)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Removed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) HostLoop.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject) ((GameObject)obj).DestroyNow();
            else if (obj is Component) ((Component)obj).DestroyNow();
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>
        /// Unity appends the type in parentheses, for example "Ball (UnityEngine.GameObject)"; this
        /// stub returns the bare name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        /// <summary>
        /// Unity throws when a tag is set that is not defined in the project; this stub accepts any
        /// string.
        /// </summary>
        public string tag { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            HostLoop.objects.Add(this);
            // Unity gives a new GameObject a plain Transform; this stub always adds a
            // RectTransform.
            AddComponentInternal(typeof(RectTransform));
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfFlag || RootIsAsset()) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        bool RootIsAsset()
        {
            return transform.root.gameObject.isAsset;
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            List<Component> all = HierarchyComponents();
            Dictionary<Component, bool> before = all.ToDictionary(c => c, c => c.gameObject.activeInHierarchy);
            activeSelfFlag = value;
            foreach (Component c in all)
            {
                bool now = c.gameObject.activeInHierarchy;
                if (before[c] == now || c.destroyed) continue;
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (now) b.Activate();
                else b.Deactivate(true);
            }
        }

        internal List<Component> HierarchyComponents()
        {
            List<Component> all = new List<Component>();
            Collect(this, all);
            return all;
        }

        static void Collect(GameObject go, List<Component> all)
        {
            all.AddRange(go.components);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, all);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return AddComponentInternal(type);
        }

        internal Component AddComponentInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // A Unity component's name is its GameObject's name. Here it is a copy taken when the
            // component is added, so renaming the GameObject later leaves the component's name
            // unchanged.
            c.name = name;
            components.Add(c);
            if (c is Behaviour) HostLoop.Added((Behaviour)c);
            return c;
        }

        // A stand-in component missing from a scene that was never shipped is made on first ask; a
        // project script is never made that way.
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        /// <summary>
        /// Unity returns null for a missing component. This stub creates an engine component on
        /// demand and returns null only for other types.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (type.Assembly == typeof(Object).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && !destroyed)
                return AddComponentInternal(type);
            return null;
        }

        /// <summary>
        /// Unity's parameterless GetComponentInChildren skips inactive GameObjects; this one also
        /// returns components on inactive children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (Component c in HierarchyComponents())
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Unity's default SendMessage logs an error when no component has the method. Here a
        /// missing method is silently ignored.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) HostLoop.CallByName(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return HostLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            bool active = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && active) b.Deactivate(true);
                if (b != null && b.awoken) HostLoop.CallByName(b, "OnDestroy", null);
                c.destroyed = true;
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            HostLoop.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            Behaviour b = this as Behaviour;
            if (b != null && gameObject.activeInHierarchy) b.Deactivate(false);
            if (b != null && b.awoken) HostLoop.CallByName(b, "OnDestroy", null);
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                HostLoop.CallByName(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject.activeInHierarchy; }
        }

        // Awake once, then OnEnable while enabled, when the object first becomes active in the
        // hierarchy (or at once when it is active as it is added).
        internal void Activate()
        {
            if (HostLoop.deferring)
            {
                HostLoop.deferred.Add(this);
                return;
            }
            if (!awoken)
            {
                awoken = true;
                HostLoop.CallByName(this, "Awake", null);
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledFlag) HostLoop.CallByName(this, "OnEnable", null);
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (stopCoroutines && this is MonoBehaviour) ((MonoBehaviour)this).coroutines.Clear();
            if (awoken && enabledFlag) HostLoop.CallByName(this, "OnDisable", null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal class InvokeEntry
        {
            public string method;
            public float time;
            public float repeat;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new InvokeEntry { method = methodName, time = time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { method = methodName, time = time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return StartCoroutine((IEnumerator)HostLoop.CallByName(this, methodName, value), methodName);
        }

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject and logs an error; this
        /// stub starts it and runs its first step anyway.
        /// </summary>
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(routine, methodName);
            coroutines.Add(co);
            co.Step(this);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToArray()) StopCoroutine(co);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) StopCoroutine(co);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        internal void TickInvokes(float dt)
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry)) continue;
                entry.time -= dt;
                if (entry.time > 0) continue;
                if (entry.repeat < 0) invokes.Remove(entry);
                else entry.time += entry.repeat > 0 ? entry.repeat : dt;
                HostLoop.CallByName(this, entry.method, null);
                if (destroyed) return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float remaining;

        public WaitForSeconds(float seconds)
        {
            remaining = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        /// <summary>
        /// A new AsyncOperation starts with this false here, whereas Unity's defaults to true.
        /// HostLoop activates a scene load only once this is true.
        /// </summary>
        public bool allowSceneActivation { get; set; }

        public virtual bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        object waiting;

        internal Coroutine(IEnumerator routine, string methodName)
        {
            this.routine = routine;
            this.methodName = methodName;
        }

        // One frame of the routine: waits out what it yielded, else runs it to its next yield.
        internal void Step(MonoBehaviour owner)
        {
            if (done) return;
            if (waiting is WaitForSeconds)
            {
                WaitForSeconds wait = (WaitForSeconds)waiting;
                // This counts down the yielded object itself. Unity lets one cached WaitForSeconds
                // be yielded again and again, but here a reused instance already holds zero or
                // less and so waits only one frame.
                wait.remaining -= Time.deltaTime;
                if (wait.remaining > 0) return;
            }
            else if (waiting is AsyncOperation && !((AsyncOperation)waiting).isDone) return;
            else if (waiting is Coroutine && !((Coroutine)waiting).done) return;
            bool more = false;
            HostLoop.Guard(() => more = routine.MoveNext());
            if (!more)
            {
                done = true;
                owner.coroutines.Remove(this);
                return;
            }
            waiting = routine.Current;
            if (waiting is IEnumerator) waiting = owner.StartCoroutine((IEnumerator)waiting);
        }
    }
}
