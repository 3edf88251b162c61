// Stand-in for Unity's player loop: the host drives frames through EngineHost. It runs the life cycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines and scene
// loads, and finds messages by name on MonoBehaviours as Unity does. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameStep = 1f / 60f;
        public static Action<string> LogSink = s => Console.WriteLine(s);
        public static event Action afterUpdate;
        public static bool QuitRequested { get; private set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly HashSet<KeyCode> pendingKeysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static int building; // > 0 while a prefab is being built: no life-cycle calls yet
        static bool inFrame, pastEndOfFrame;

        public static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToArray(); }

        public static void KeyUp(KeyCode key) { pendingKeysUp.Add(key); }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            inFrame = true; pastEndOfFrame = false;
            Time.Advance(FrameStep);
            keysUp.Clear(); keysUp.UnionWith(pendingKeysUp); pendingKeysUp.Clear();
            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            afterUpdate?.Invoke();
            ResumeRoutines(false);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            pastEndOfFrame = true;
            ResumeRoutines(true);
            if (pendingScene != null) LoadPendingScene();
            keysUp.Clear();
            inFrame = false;
        }

        /// <summary>Sends a message by name to every active MonoBehaviour (OnApplicationFocus, ...).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.isActiveAndEnabled) Send(b, message, args);
        }

        /// <summary>What Application.Quit does: OnApplicationQuit, PlayerPrefs written, the player stops.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (building == 0 && c.gameObject.activeInHierarchy) Wake(c);
        }

        // Runs Awake (once) and OnEnable for each component of an object that became active, depth first.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.enableCalled && c.gameObject.activeInHierarchy)
            {
                c.enableCalled = true;
                if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    if (c is MonoBehaviour mb) Send(mb, "OnDisable");
                }
                if (c is MonoBehaviour owner) StopRoutines(owner);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building > 0 || go.prefab != null) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enableCalled)
            {
                b.enableCalled = false;
                if (b is MonoBehaviour mb) Send(mb, "OnDisable");
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] pending = behaviours.Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c.enableCalled) { c.enableCalled = false; if (c is MonoBehaviour mb) Send(mb, "OnDisable"); }
                if (c.awoken && c is MonoBehaviour m) Send(m, "OnDestroy");
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && c is MonoBehaviour mb) Send(mb, "OnDestroy");
                Forget(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopRoutines(mb); }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad && !o.destroyed).ToArray())
                DestroyNow(root);
            SceneManager.SetActive(name);
            SceneManager.RaiseLoaded();
            Broadcast("OnLevelWasLoaded", SceneManager.GetActiveScene().buildIndex);
        }

        // ---- coroutines ----
        internal static void StartRoutine(Coroutine c)
        {
            routines.Add(c);
            Advance(c);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in routines.Where(r => r.owner == (object)owner)) c.done = true;
            routines.RemoveAll(r => r.done);
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            routines.RemoveAll(r => r.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waitFor)
            {
                case WaitForEndOfFrame _: return endOfFrame && Time.frameCount >= c.resumeFrame;
                case WaitForSeconds _: return !endOfFrame && Time.frameCount >= c.resumeFrame && Time.timeAsDouble >= c.resumeAt - 1e-6;
                case Coroutine inner: return !endOfFrame && (inner.done || inner.owner.destroyed);
                default: return !endOfFrame && Time.frameCount >= c.resumeFrame;
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) { c.resumeAt = Time.timeAsDouble + w.seconds; c.resumeFrame = Time.frameCount + 1; }
                else if (y is WaitForEndOfFrame) c.resumeFrame = inFrame && !pastEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                else c.resumeFrame = Time.frameCount + 1;
                return;
            }
            c.done = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on one behaviour, as Unity's SendMessage does; false when it has none.</summary>
        public static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { args.Length > 0 ? args[0] : null });
                if (result is IEnumerator routine && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e) { LogSink("error: " + e); }
    }

    public static class Time
    {
        internal static double timeAsDouble, unscaledAsDouble;
        public static float time { get { return (float)timeAsDouble; } }
        public static float unscaledTime { get { return (float)unscaledAsDouble; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Each frame adds exactly the host's FrameStep, so deltaTime here never follows wall-clock
        /// time as Unity's does.
        /// </summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledAsDouble += step;
            deltaTime = step * timeScale;
            timeAsDouble += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.LogSink("log: " + message); }
        public static void LogWarning(object message) { EngineHost.LogSink("log: warning: " + message); }
        public static void LogError(object message) { EngineHost.LogSink("error: " + message); }
    }

    /// <summary>
    /// Only two keys exist in this stub; Unity's KeyCode has many more members, with other
    /// underlying values.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// By default this is a folder under the system temp path, and the setter has no
        /// counterpart in Unity, where this property is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? (dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "egg-hatch-data")); }
            set { dataPath = value; System.IO.Directory.CreateDirectory(value); }
        }
        /// <summary>
        /// Unity reports the platform actually running and offers no setter; here it is a plain
        /// property that starts at LinuxPlayer.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static void Quit() { EngineHost.Quit(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> built = new List<string>();
        static Scene active;
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return active; }

        /// <summary>Names the scene the host starts in, without loading anything.</summary>
        public static void SetActive(string sceneName)
        {
            // buildIndex here is the order in which scene names were first seen, not the scene's
            // place in Unity's build settings.
            if (!built.Contains(sceneName)) built.Add(sceneName);
            active = new Scene { name = sceneName, buildIndex = built.IndexOf(sceneName) };
        }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
