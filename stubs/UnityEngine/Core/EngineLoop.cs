// Stand-in for the Unity engine: the player loop. The host calls Step() once a fixed step; it runs the
// scripts' messages, coroutines, trigger checks, delayed destruction and scene swaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public int readyFrame;
            public float readyTime;
            public int readyFixed;
            public Coroutine handle;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> destroyTimers = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static int deferDepth;
        static int fixedSteps;
        static float fixedAccumulator;

        public static int ActiveSceneHandle { get; internal set; }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        }

        /// <summary>Runs build with Awake and OnEnable held back until it returns, as a scene file or prefab is read whole.</summary>
        public static T Build<T>(Func<T> build)
        {
            deferDepth++;
            T result;
            try { result = build(); }
            finally { deferDepth--; }
            if (deferDepth == 0)
            {
                List<GameObject> made = deferred.ToList();
                deferred.Clear();
                foreach (GameObject go in made)
                    if (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject)) Refresh(go);
            }
            return result;
        }

        /// <summary>Builds a prefab: an asset outside every scene, never awake, that Instantiate copies.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            int start = deferred.Count;
            deferDepth++;
            GameObject go;
            try { go = build(); }
            finally { deferDepth--; }
            foreach (GameObject made in deferred.Skip(start).ToList())
            {
                made.isAsset = true;
                deferred.Remove(made);
            }
            return go;
        }

        internal static void Refresh(GameObject go)
        {
            if (deferDepth > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b) Reconcile(b);
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void Reconcile(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = active && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (on && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy) StopAllCoroutines(b);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Sends a message the way Unity does: by name, private or public, logged and not thrown when it fails.</summary>
        public static object Call(Component target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator)) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException);
                return null;
            }
        }

        public static void LogException(Exception ex)
        {
            Debug.LogException(ex);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour b && b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) yield return b;
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Running())
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        /// <summary>One frame of one fixed step.</summary>
        public static void Step()
        {
            // Each call advances every clock, realtimeSinceStartup included, by exactly one fixed
            // step, instead of the real elapsed time Unity measures.
            float unscaled = Time.fixedDeltaTime;
            Time.unscaledDeltaTime = unscaled;
            Time.unscaledTime += unscaled;
            Time.realtimeSinceStartup += unscaled;
            Time.deltaTime = unscaled * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                fixedSteps++;
                float saved = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate");
                foreach (GameObject go in objects.ToList())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (Component c in go.components.ToList()) c.EngineFixedStep(Time.fixedDeltaTime);
                Physics.Simulate();
                Time.deltaTime = saved;
                ResumeRoutines(r => r.wait is WaitForFixedUpdate && fixedSteps >= r.readyFixed);
            }

            RunStarts();
            foreach (MonoBehaviour b in Running()) Call(b, "Update");
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (!(c is Behaviour be) || be.enabled) c.EngineUpdate(Time.deltaTime);
            ResumeRoutines(Ready);
            foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate");
            // Nothing is rendered, so end-of-frame waits resume right after LateUpdate, whereas
            // Unity resumes them after the frame has been rendered.
            ResumeRoutines(r => r.wait is WaitForEndOfFrame);
            EndOfFrame();
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case null: return Time.frameCount >= r.readyFrame;
                case WaitForSeconds _: return Time.time >= r.readyTime - 1e-5f;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= r.readyTime - 1e-5f;
                case WaitForFixedUpdate _: return false;
                case WaitForEndOfFrame _: return false;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return Time.frameCount >= r.readyFrame;
            }
        }

        static void EndOfFrame()
        {
            foreach (var timer in destroyTimers.Where(t => Time.time >= t.Value - 1e-5f).ToList())
            {
                destroyTimers.Remove(timer);
                destroyQueue.Add(timer.Key);
            }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            SceneManagement.SceneManager.SwapPending();
        }

        internal static void DestroyAtEndOfFrame(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        internal static void DestroyLater(Object obj, float t) { destroyTimers.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity logs an error
                // saying the game object must be destroyed instead.
                if (c is Transform) return;
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                StopAllCoroutines(b);
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    LogException(ex);
                    Finish(r);
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = y;
                r.readyFrame = Time.frameCount + 1;
                r.readyFixed = fixedSteps + 1;
                if (y is WaitForSeconds w) r.readyTime = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime wr) r.readyTime = Time.unscaledTime + wr.waitTime;
                if (y is Coroutine c && c.done) continue;
                return;
            }
            Finish(r);
        }

        static void Finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        static void ResumeRoutines(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed)
                {
                    Finish(r);
                    continue;
                }
                if (ready(r)) Advance(r);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle)
        {
            foreach (Routine r in routines.Where(r => r.owner == (object)owner && r.handle == handle && handle != null).ToList())
                Finish(r);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList()) Finish(r);
        }

        internal static void UnloadScenes()
        {
            foreach (GameObject go in objects.Where(g => !g.destroyed && !g.isAsset && !g.keptOnLoad && g.transform.parent == null).ToList())
                DestroyNow(go);
            foreach (var timer in destroyTimers.Where(t => t.Key.destroyed).ToList()) destroyTimers.Remove(timer);
        }
    }
}
