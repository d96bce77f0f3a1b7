// Stand-in for the Unity player loop. Not the engine: a plain frame loop that a host program drives
// (Engine.Step), with the lifecycle messages found by name (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded), coroutines, Invoke, deferred Destroy
// and scene loading from scenes that the host builds in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> suspended = new List<GameObject>();
        static int suspendDepth;
        static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Scene name → the code that builds it (what a scene file is to Unity).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene { get; private set; } = "";

        internal static IReadOnlyList<GameObject> Objects => objects;
        internal static bool InFixedStep { get; private set; }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (suspendDepth > 0) suspended.Add(go);
        }

        /// <summary>
        /// While suspended, new objects get no Awake/OnEnable (their fields are being set, as a scene
        /// file or a prefab copy would set them); on the outermost Dispose every object made in the
        /// meantime that is active is woken, in creation order.
        /// </summary>
        public static IDisposable Suspend() { suspendDepth++; return new Resumer(); }
        sealed class Resumer : IDisposable
        {
            bool done;
            public void Dispose()
            {
                if (done) return;
                done = true;
                if (--suspendDepth > 0) return;
                GameObject[] made = suspended.ToArray();
                suspended.Clear();
                foreach (GameObject go in made) Activate(go);
            }
        }

        /// <summary>Makes an object a prefab asset: kept out of scenes, never woken, only copied.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            go.persistent = true;
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (suspendDepth == 0 && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledField && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                SendMessage(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (suspendDepth > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            foreach (Transform child in go.transform.Children)
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    SendOnDisable(mb);
                }
            foreach (Transform child in go.transform.Children)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabledField) Wake(mb);
            else SendOnDisable(mb);
        }

        static void SendOnDisable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            SendMessage(mb, "OnDisable");
        }

        // ---- messages found by name ----

        static readonly Dictionary<(Type, string), (MethodInfo, bool)> methodCache = new Dictionary<(Type, string), (MethodInfo, bool)>();

        /// <summary>The named method, and whether it takes the one argument.</summary>
        static (MethodInfo method, bool takesArg) FindMessage(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (Type t = type; m is null && t is not null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methodCache[(type, name)] = (m, m?.GetParameters().Length == 1);
        }

        /// <summary>Calls the named message if the object's class has it; an exception is logged.</summary>
        public static void SendMessage(Object target, string name, object arg = null)
        {
            (MethodInfo m, bool takesArg) = FindMessage(target.GetType(), name);
            if (m is null) return;
            try
            {
                object result = m.Invoke(target, takesArg ? new[] { arg } : null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>Sends a message to every behaviour of a GameObject (as physics callbacks do).</summary>
        internal static void SendToObject(GameObject go, string name, object arg)
        {
            // This skips a behaviour whose enabled flag is off. Unity, by contrast, sends
            // collision and trigger messages to disabled behaviours as well.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabledField && go.activeInHierarchy) SendMessage(mb, name, arg);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) c.Stop();
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.Wait(y);
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) Advance(c);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (Time.time < i.at) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed) SendMessage(i.owner, i.method);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in destroyQueue.ToArray())
            {
                if (Time.time < d.at) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) EndBehaviour(mb);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.owner == (object)mb);
            SendOnDisable(mb);
            if (mb.awoken) SendMessage(mb, "OnDestroy");
            behaviours.Remove(mb);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.Children) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- scenes ----

        internal static void RequestScene(string name)
        {
            if (!Scenes.ContainsKey(name)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.persistent) DestroyNow(go);
            ActiveScene = name;
            using (Suspend()) Scenes[name]();
            int index = Scenes.Keys.ToList().IndexOf(name);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) SendMessage(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Forgets every object, coroutine and scene state (a new run of the player).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null) DestroyTree(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); suspended.Clear();
            Scenes.Clear();
            suspendDepth = 0; pendingScene = null; fixedAccumulator = 0; ActiveScene = "";
            Time.Reset();
            Physics2D.Reset();
            UnityEngine.InputSystem.InputSystem.Reset();
        }

        // ---- the frame ----

        /// <summary>Runs one frame of the player loop, deltaTime seconds of real time.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            if (pendingScene is not null) LoadPendingScene();
            Time.BeginFrame(deltaTime);
            UnityEngine.InputSystem.InputSystem.Update();

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                InFixedStep = true;
                CallAll("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                InFixedStep = false;
            }

            RunStarts();
            CallAll("Update");
            RunCoroutines();
            RunInvokes();
            CallAll("LateUpdate");
            RunDestroys();
        }

        /// <summary>
        /// Start comes before a behaviour's first FixedUpdate or Update; a behaviour whose GameObject
        /// (or a parent) was given to Destroy before that gets none, as it ends with this frame.
        /// </summary>
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled && !Doomed(mb.transform))
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
        }

        static bool Doomed(Transform t) =>
            t is not null && (destroyQueue.Exists(d => d.obj == (object)t.gameObject && d.at <= Time.time) || Doomed(t.parent));

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) SendMessage(mb, message);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// In Unity this is a CustomYieldInstruction and can be iterated itself. Here it only carries
    /// its seconds, which Coroutine.Wait reads against Time.unscaledTime.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Kind { NextFrame, Scaled, Realtime, Other }

        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Kind kind;
        int frame;
        float until;
        Coroutine other;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal void Stop() => done = true;

        internal void Wait(object y)
        {
            frame = Time.frameCount;
            switch (y)
            {
                case WaitForSeconds w: kind = Kind.Scaled; until = Time.time + w.seconds; break;
                case WaitForSecondsRealtime r: kind = Kind.Realtime; until = Time.unscaledTime + r.seconds; break;
                case Coroutine c: kind = Kind.Other; other = c; break;
                default: kind = Kind.NextFrame; break;
            }
        }

        internal bool Ready() => kind switch
        {
            Kind.Scaled => Time.time >= until && Time.frameCount > frame,
            Kind.Realtime => Time.unscaledTime >= until && Time.frameCount > frame,
            Kind.Other => other.done,
            _ => Time.frameCount > frame,
        };
    }

    public static class Time
    {
        static float frameDelta;
        /// <summary>
        /// Time.time here advances only in BeginFrame. Inside FixedUpdate it reads the same value
        /// as in the frame's Update, unlike Unity, where it gives Time.fixedTime during
        /// FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        public static float deltaTime => Engine.InFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        static float scale = 1;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            // Unlike Unity, which caps a frame's deltaTime at Time.maximumDeltaTime, this applies
            // no cap. A long host step gives an equally long deltaTime, and Engine.Step runs as
            // many FixedUpdate steps as the accumulated time holds. For example, a 1-second step
            // at the default 0.02 gives 50 steps.
            frameDelta = realDelta * scale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = frameDelta = 0;
            fixedDeltaTime = 0.02f; scale = 1; frameCount = 0;
        }
    }
}
