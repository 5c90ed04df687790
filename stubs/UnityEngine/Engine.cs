// Stand-in of the Unity engine: the player loop (frames, scenes, lifecycle, coroutines, destroy) and Time, Application, Screen, Debug, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine's part for the start and the tests: scenes built by registered builders, one
    /// frame per Step, prefab assets made inside AssetScope.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> allComponents = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int assetScope;
        internal static int holdWake;
        internal static string pendingLoad;
        static bool inFrame;
        static int frameCount;
        static int phase;
        const int PhaseEndOfFrame = 6;

        public static string CurrentScene { get; private set; }

        /// <summary>A builder that creates the scene's objects; they get Awake/OnEnable once it returns.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys the scene objects not kept by DontDestroyOnLoad and builds the named scene now.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            pendingLoad = null;
            foreach (var go in objects.ToArray())
                if (Object.Alive(go) && !go.isAsset && go.transform._parent == null && !go.kept) DestroyNow(go);
            Compact();
            CurrentScene = name;
            holdWake++;
            try { build(); }
            finally { holdWake--; }
            foreach (var go in objects.ToArray())
                if (Object.Alive(go) && !go.isAsset && go.transform._parent == null) Wake(go);
        }

        /// <summary>Runs one frame: Start for new components, Update, FixedUpdate and triggers, coroutines,
        /// LateUpdate, end-of-frame coroutines, deferred destroys, then a pending level load.</summary>
        public static void Step(float deltaTime)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame.");
            inFrame = true;
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            try
            {
                // What was destroyed between frames (a tap from the start) belongs to the last frame's end.
                ProcessDestroys();
                phase = 1;
                for (int round = 0; round < 10; round++)
                {
                    bool any = false;
                    foreach (var mb in Behaviours())
                        if (Object.Alive(mb) && mb.onEnabled && !mb.started)
                        {
                            mb.started = true;
                            any = true;
                            Call(mb, "Start");
                        }
                    if (!any) break;
                }
                phase = 2;
                RunAll("Update");
                phase = 3;
                // FixedUpdate runs exactly once per frame here, right after Update, and triggers
                // are checked once after it. Unity runs FixedUpdate on its own fixed timestep
                // before Update, so a frame can have zero or several FixedUpdates.
                RunAll("FixedUpdate");
                Physics.CheckTriggers();
                phase = 4;
                foreach (var co in coroutines.ToArray())
                    if (!co.done && Ready(co)) Advance(co);
                foreach (var c in allComponents.ToArray())
                    if (c is Animation a && Object.Alive(a) && a.enabledField && !a.gameObject.isAsset && a.gameObject.activeInHierarchy)
                        a.Advance(deltaTime);
                phase = 5;
                RunAll("LateUpdate");
                phase = PhaseEndOfFrame;
                foreach (var co in coroutines.ToArray())
                    if (!co.done && co.waitFor is WaitForEndOfFrame && (co.yieldFrame < frameCount || co.yieldPhase < PhaseEndOfFrame))
                        Advance(co);
                phase = 7;
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
                phase = 0;
                coroutines.RemoveAll(c => c.done);
            }
            if (pendingLoad != null) LoadScene(pendingLoad);
        }

        /// <summary>Destroys every object (kept and assets too) without messages, clears Resources, input,
        /// time and coroutines; scene registrations stay.</summary>
        public static void Reset()
        {
            foreach (var c in allComponents) c.destroyed = true;
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            allComponents.Clear();
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLoad = null;
            CurrentScene = null;
            assetScope = 0;
            holdWake = 0;
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Resources.Clear();
            Input.Clear();
            Physics.Clear();
        }

        /// <summary>While open, new GameObjects (and their components) are prefab assets: outside the scene, no messages.</summary>
        public static IDisposable AssetScope()
        {
            assetScope++;
            return new Scope();
        }

        sealed class Scope : IDisposable
        {
            bool closed;
            public void Dispose()
            {
                if (closed) return;
                closed = true;
                if (assetScope > 0) assetScope--;
            }
        }

        /// <summary>Every live scene object, roots and children, active or not.</summary>
        public static GameObject[] SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
                if (Object.Alive(go) && !go.isAsset) list.Add(go);
            return list.ToArray();
        }

        /// <summary>SendMessage to every live, active scene object.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (var go in SceneObjects())
                if (Object.Alive(go) && go.activeInHierarchy) Send(go, message, arg, arg != null);
        }

        // ---- internals ----

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Register(Component c) => allComponents.Add(c);

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var c in allComponents.ToArray())
                if (c is MonoBehaviour mb) yield return mb;
        }

        static void RunAll(string message)
        {
            foreach (var mb in Behaviours())
                if (Object.Alive(mb) && mb.onEnabled && mb.started) Call(mb, message);
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            object[] args = null;
            var ps = m.GetParameters();
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        /// <summary>Calls a lifecycle message; a Start that returns IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string message)
        {
            var m = Messages.Find(mb.GetType(), message, false);
            if (m == null) return;
            var r = Invoke(mb, m, null);
            if (r is IEnumerator e && Object.Alive(mb)) StartCoroutine(mb, e);
        }

        internal static void Send(GameObject go, string message, object arg, bool withArg)
        {
            if (!Object.Alive(go) || go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                var m = Messages.Find(mb.GetType(), message, withArg, arg);
                if (m == null) continue;
                var r = Invoke(mb, m, arg);
                if (r is IEnumerator e && Object.Alive(mb)) StartCoroutine(mb, e);
            }
        }

        /// <summary>Awake (once) and OnEnable for the scripts of an active scene object and its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (!Object.Alive(go) || go.isAsset || holdWake > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) WakeOne(mb);
            foreach (var child in go.transform.children.ToArray())
                if (Object.Alive(child) && child.gameObject.activeSelfField) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (c is MonoBehaviour mb && holdWake == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) WakeOne(mb);
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (!Object.Alive(mb) || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            RefreshOne(mb);
        }

        /// <summary>OnEnable/OnDisable so that a script is enabled exactly when it is awake, enabled and active.</summary>
        internal static void RefreshOne(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            bool want = Object.Alive(mb) && mb.awoken && mb.enabledField && Object.Alive(go) && !go.isAsset && go.activeInHierarchy;
            if (want == mb.onEnabled) return;
            mb.onEnabled = want;
            Call(mb, want ? "OnEnable" : "OnDisable");
        }

        /// <summary>After a deactivation: OnDisable for the object and its children; their coroutines stop.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!Object.Alive(go)) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    RefreshOne(mb);
                    if (!active) StopCoroutines(mb);
                }
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true && assetScope == 0)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 100 && pendingDestroy.Count > 0; round++)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            allComponents.RemoveAll(c => c.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                DestroyTree(go);
                var t = go.transform;
                if (t._parent != null) t._parent.children.RemoveAll(x => ReferenceEquals(x, t));
                t._parent = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken) Call(mb, "OnDestroy");
            StopCoroutines(mb);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && Object.Alive(mb)) Retire(mb);
            foreach (var child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Object.Alive(mb) || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.Alive(mb) ? mb.name : "null") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) return false;
            switch (co.waitFor)
            {
                case WaitForEndOfFrame _: return false;
                case WWW w: return w.isDone;
                case Coroutine c: return c.done;
                // Any other yielded value, null included, resumes one frame after the yield. A
                // time-based wait therefore lasts a single frame here, while Unity's
                // WaitForSeconds waits the given seconds.
                default: return co.yieldFrame < frameCount;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; break; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.yieldFrame = frameCount;
                co.yieldPhase = phase;
                return;
            }
        }
    }

    public static class Time
    {
        /// <summary>Length of the current frame in seconds.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the start (the sum of the frames).</summary>
        public static float time { get; internal set; }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        /// <summary>
        /// The platform can be set here and starts as Android. In Unity it is read-only and reports
        /// the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Both data paths sit under the system temp folder and can be set. Unity's are read-only
        /// and come from the player.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "files");
        public static string dataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "data");

        /// <summary>Loads the scene at the end of the frame (of the next frame when called between frames).</summary>
        public static void LoadLevel(string name) => Engine.pendingLoad = name;

        /// <summary>No browser here: prints the address.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen stays 1080 by 1920 unless set. Unity's Screen.width and Screen.height are
        /// read-only and give the real window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
        /// <summary>
        /// This draws nothing. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    /// <summary>Assets by path, registered by the scene code.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        /// <summary>
        /// Only assets the scene code registered under that exact path are found. A destroyed one
        /// gives null. Unity loads from the project's Resources folders.
        /// </summary>
        public static Object Load(string path) =>
            assets.TryGetValue(path, out var a) && Object.Alive(a) ? a : null;

        /// <summary>
        /// This frees nothing and returns no AsyncOperation, unlike Unity's, which unloads
        /// unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static void Clear() => assets.Clear();
    }
}
