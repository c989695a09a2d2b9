// Stand-in for the engine: time, input, screen, application, log and resources, read from what the
// host loop (HostLoop) sets.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDeltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }

        // Inside a fixed step it reads the fixed step, as the engine's does.
        public static float deltaTime
        {
            get { return HostLoop.inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        F12 = 293
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return HostLoop.mousePosition; } }
        public static Vector3 acceleration { get { return HostLoop.Acceleration; } }
        public static int touchCount { get { return HostLoop.touches.Count; } }
        public static Touch GetTouch(int index) { return HostLoop.touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return HostLoop.keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is ever reported, taken from the host's mouse state; Unity also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && HostLoop.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && HostLoop.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && HostLoop.mouseUp; }

        public static float GetAxis(string axisName)
        {
            float value;
            return HostLoop.axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get { return HostLoop.ScreenWidth; } }
        public static int height { get { return HostLoop.ScreenHeight; } }
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the machine, while Unity returns the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return HostLoop.PersistentDataPath; } }

        public static NetworkReachability internetReachability
        {
            get
            {
                if (HostLoop.Reachability.HasValue) return HostLoop.Reachability.Value;
                // Unless the host sets a value, any interface that is up and is not loopback
                // counts as LAN; this stub never reports a carrier data network, which Unity can
                // on mobile.
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        // Progress climbs to 0.9; the scene changes at the end of the frame in which activation is allowed.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            HostLoop.loadIndex = index;
            HostLoop.loadOperation = new AsyncOperation();
            return HostLoop.loadOperation;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    // Art and sound are not shipped: textures and clips load as blank placeholders.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset = null;
            // Any path gives a blank 100 by 100 texture, clip or sprite, and other types give
            // null, unlike Unity, which loads the named asset and gives null only when it is
            // missing.
            if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Texture)) asset = new Texture2D(100, 100);
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip();
            else if (typeof(T) == typeof(Sprite)) asset = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), Vector2.zero);
            if (asset != null) asset.name = path;
            return (T)asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
