// Stand-in for the engine's player loop: the host calls that the engine keeps inside (frames, scene
// registry and loading, lifecycle calls, destruction). Not part of the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string name, LoadSceneMode mode)> pendingLoads = new List<(string, LoadSceneMode)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool Loading, BuildingAsset;
        internal static Scene SceneForNewObjects;

        /// <summary>Set by Application.Quit; the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs once a frame after the coroutines: tweens and the like hook in here.</summary>
        public static event Action OnFrame;

        public static IEnumerable<string> SceneNames => scenes.Keys;
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>The root objects of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && o.transform.parent == null && !o.isAsset).ToList();

        /// <summary>Makes a prefab: an object kept outside every scene, only to be instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            BuildingAsset = true;
            var go = new GameObject(name);
            BuildingAsset = false;
            return go;
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void QueueLoad(string name, LoadSceneMode mode) => pendingLoads.Add((name, mode));

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += FrameSeconds)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            if (QuitRequested)
            {
                return;
            }
            Time.Advance(FrameSeconds);
            foreach (var load in pendingLoads.ToList())
            {
                pendingLoads.Remove(load);
                ApplyLoad(load.name, load.mode);
            }
            foreach (var mb in Behaviours())
            {
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Each frame calls only Start and Update by name, and never FixedUpdate or LateUpdate,
            // which Unity calls every frame.
            foreach (var mb in Behaviours())
            {
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled)
                {
                    Call(mb, "Update");
                }
            }
            TickCoroutines(false);
            // Bodies move once a frame by the frame's scaled delta time, after Update and the
            // coroutines, unlike Unity, which steps physics in fixed steps of fixedDeltaTime
            // before Update.
            foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<IStepped>().ToList())
            {
                body.Step(Time.deltaTime);
            }
            OnFrame?.Invoke();
            TickCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                var next = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(next);
            }
        }

        static void TickCoroutines(bool endOfFrame)
        {
            foreach (var mb in Behaviours())
            {
                foreach (var co in mb.coroutines.ToList())
                {
                    Guard(() => co.Tick(endOfFrame), co);
                }
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => !o.destroyed && !o.IsAsset).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void ApplyLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Roots)
                {
                    DestroyNow(root);
                }
            }
            var scene = new Scene(name);
            int first = objects.Count;
            Loading = true;
            SceneForNewObjects = scene;
            if (scenes.TryGetValue(name, out var build))
            {
                build();
            }
            else
            {
                Debug.Log($"Scene '{name}' is not registered: loaded an empty scene.");
            }
            Loading = false;
            foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                Awaken(go);
            }
            if (mode == LoadSceneMode.Additive && objects.Any(o => !o.destroyed && o.scene_.name != name))
            {
                SceneForNewObjects = objects.First(o => !o.destroyed && o.scene_.name != name).scene_;
            }
        }

        /// <summary>Awake and OnEnable for every component of an object that has become active, children included.</summary>
        internal static void Awaken(GameObject go)
        {
            if (Loading || go.IsAsset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken && go.activeInHierarchy)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnabled && go.activeInHierarchy && !mb.destroyed)
                {
                    mb.onEnabled = true;
                    Call(mb, "OnEnable");
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToList())
                {
                    DestroyComponent(c);
                }
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                // A Transform comes here and is marked destroyed, unlike Unity, which refuses to
                // destroy a Transform and logs an error.
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        /// <summary>Calls a message method by name, as the engine does: the most derived declaration, any access.</summary>
        public static void Call(MonoBehaviour mb, string method)
        {
            var key = (mb.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var t = mb.GetType(); info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = info;
            }
            if (info != null)
            {
                Guard(() =>
                {
                    if (info.Invoke(mb, null) is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }, null);
            }
        }

        /// <summary>Like the engine, an exception is logged and the frame goes on; a failing coroutine ends.</summary>
        static void Guard(Action action, Coroutine co)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t ? t.InnerException : e;
                Debug.LogError($"{inner.GetType().Name}: {inner.Message}\n{inner.StackTrace}");
                if (co != null)
                {
                    co.done = true;
                }
            }
        }
    }

    internal interface IStepped
    {
        void Step(float deltaTime);
    }
}
