// Stand-in for the Unity engine: the player loop and the host API (UnityEngine.Hosting.Engine) that the console player drives.
//
// Host API:
//   Engine.RegisterScene(name, build)   build() makes the scene's objects with the normal API (new GameObject, AddComponent,
//                                        set fields); Awake runs for all of them after build() returns, as when Unity loads a scene.
//   Engine.LoadScene(name)              now; Application.LoadLevel defers it to the start of the next Frame().
//   Engine.Frame()                      one frame (1/60 s unscaled).
//   using (Engine.BuildingPrefabs()) {...}  GameObjects made inside are prefabs: never awake, start or update, Find skips them,
//                                        scene loads keep them; Instantiate(prefab) gives a live copy.
//   Engine.Platform                     Application.platform (set it before building scenes: field initialisers read it).
//   Engine.Log                          every output line; Engine.Reset() keeps Log and Platform, and PlayerPrefs (re-read from file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this amount in this stub, whatever the real time,
        /// unlike Unity, where deltaTime follows the measured frame duration.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static Action<string> Log = Console.WriteLine;
        public static RuntimePlatform Platform = RuntimePlatform.WindowsEditor;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int prefabDepth, deferAwake;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();
        static string pendingScene;

        public static string CurrentScene { get; private set; }
        internal static int CurrentSceneIndex => scenes.FindIndex(s => s.name == CurrentScene);
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); scenes.Clear(); Coroutine.all.Clear();
            prefabDepth = deferAwake = 0;
            pendingScene = null; CurrentScene = null;
            FrameCount = 0; QuitRequested = false;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1;
            Input.Reset();
            AudioListener.pause = false;
            PlayerPrefs.Forget();
            Physics2D.Reset();
            HostGUI.Reset();
        }

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        public static IDisposable BuildingPrefabs() { prefabDepth++; return new PrefabScope(); }

        sealed class PrefabScope : IDisposable
        {
            bool ended;
            public void Dispose() { if (!ended) prefabDepth--; ended = true; }
        }

        public static void LoadScene(string name)
        {
            var scene = scenes.FirstOrDefault(s => s.name == name);
            if (scene.build == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            foreach (var g in objects.Where(g => !g.transform.root.gameObject.keepOnLoad).ToList()) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            CurrentScene = name;
            Log("[scene] " + name);
            deferAwake++;
            try { scene.build(); }
            finally { deferAwake--; }
            foreach (var g in objects.ToList()) if (g.transform.parent == null) AwakeTree(g);
        }

        internal static void RequestLoad(string name)
        {
            if (scenes.All(s => s.name != name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            pendingScene = name;
        }
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "#" + index;

        public static void Frame()
        {
            FrameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
            foreach (var mb in Behaviours(false))
                if (mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    if (Call(mb, Lifecycle(mb.GetType(), "Start"), null) is IEnumerator e) mb.StartCoroutine(e);
                }
            if (Time.timeScale > 0)
            {
                // Here FixedUpdate runs exactly once per frame and physics steps by that frame's
                // scaled time, unlike Unity, which runs FixedUpdate on its own fixed timestep,
                // zero or more times per frame.
                Each("FixedUpdate");
                Physics2D.Step(FrameTime * Time.timeScale);
            }
            Each("Update");
            Coroutine.RunAll(false);
            Each("LateUpdate");
            GUI.BeginPass();
            try { Each("OnGUI"); }
            finally { GUI.EndPass(); }
            Coroutine.RunAll(true);
            ProcessDestroyed();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours(bool startedOnly) =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !startedOnly || b.started).ToList();

        static void Each(string message)
        {
            foreach (var mb in Behaviours(true))
            {
                var m = Lifecycle(mb.GetType(), message);
                if (m != null && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, m, null);
            }
        }

        static void ProcessDestroyed()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in queue)
            {
                if (o is GameObject g) { g.transform.SetParent(null, false); Kill(g); }
                else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else if (!(o is Component)) o.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
        }

        /// <summary>
        /// Destroying only flags the object, its components and its children in this stub and sends
        /// no OnDestroy message, unlike Unity, which calls OnDestroy on the scripts of a destroyed
        /// object that had been active.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform) Kill(child.gameObject);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, Lifecycle(mb.GetType(), "Awake"), null);
        }

        /// <summary>Awake for the not yet awoken behaviours of an active live hierarchy (after Instantiate, SetActive(true)).</summary>
        internal static void AwakeTree(GameObject g)
        {
            if (deferAwake > 0 || g.destroyed || !g.activeInHierarchy) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.awoken && !mb.destroyed) Awake(mb);
            foreach (Transform child in g.transform) AwakeTree(child.gameObject);
        }

        /// <summary>The methods of this name through the type's hierarchy (private ones too), overrides counted once.</summary>
        internal static List<MethodInfo> Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var list)) return list;
            list = new List<MethodInfo>();
            var seen = new HashSet<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && seen.Add(m.GetBaseDefinition())) list.Add(m);
            return methodCache[(type, name)] = list;
        }

        static MethodInfo Lifecycle(Type type, string name) => Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);

        /// <summary>Calls a script method; an exception is logged and the game goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(mb, m.Name, e.InnerException); }
            catch (ArgumentException e) { LogException(mb, m.Name, e); }
            return null;
        }

        internal static void LogException(MonoBehaviour mb, string method, Exception e) =>
            Log("ERROR: " + mb.GetType().Name + "." + method + ": " + e.Message);
    }
}
