// Stand-in for the Unity engine's player loop: keeps the scene's objects, runs Awake/OnEnable/Start/Update/LateUpdate,
// coroutines, end-of-frame destruction and scene loads. The host (or a test) calls Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Raised for every exception a script throws from an engine message or coroutine.</summary>
        public static event Action<Exception> ScriptException;

        /// <summary>Empties the scene and resets the clock (a new run or a test).</summary>
        public static void Reset()
        {
            _roots.Clear();
            _pendingDestroy.Clear();
            Time.Reset();
        }

        /// <summary>Removes all objects not marked with DontDestroyOnLoad (a scene load).</summary>
        public static void UnloadScene()
        {
            foreach (var root in _roots.Where(r => !r.dontDestroyOnLoad).ToList())
            {
                DestroyNow(root);
            }
        }

        internal static void Register(GameObject go)
        {
            if (!_roots.Contains(go)) _roots.Add(go);
        }

        internal static void Unroot(GameObject go)
        {
            _roots.Remove(go);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return _roots.Where(r => !r.destroyed).ToList();
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            var result = new List<GameObject>();
            foreach (var root in Roots()) Collect(root.transform, result);
            return result;
        }

        private static void Collect(Transform t, List<GameObject> result)
        {
            if (t.destroyed) return;
            result.Add(t.gameObject);
            foreach (var child in t.Children.ToList()) Collect(child, result);
        }

        /// <summary>True while Step runs a frame.</summary>
        internal static bool InFrame { get; private set; }

        /// <summary>Runs one frame: Start for new scripts, Update, coroutines, LateUpdate, destruction, then a scene load
        /// asked for during the frame.</summary>
        public static void Step()
        {
            InFrame = true;
            Time.Advance();
            var behaviours = AllGameObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in behaviours)
            {
                if (mb.isActiveAndEnabled && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (var mb in behaviours)
            {
                if (mb.isActiveAndEnabled && mb.started) Send(mb, "Update");
            }
            foreach (var mb in behaviours)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (var co in mb.coroutines.ToList())
                {
                    if (!co.done && Time.time >= co.waitUntil) StepCoroutine(co);
                }
            }
            foreach (var mb in behaviours)
            {
                if (mb.isActiveAndEnabled && mb.started) Send(mb, "LateUpdate");
            }
            Input.EndFrame();
            var due = _pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due)
            {
                _pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            InFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedFrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            // Awake is sent even when the GameObject is inactive; Unity holds Awake back until the
            // object is first active.
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.isActiveAndEnabled) Send(mb, "OnEnable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
                _roots.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        /// <summary>Calls a script's engine message (such as "Update") if the script declares it.</summary>
        public static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var type = mb.GetType();
            var key = Tuple.Create(type, message + "/" + args.Length);
            if (!_methods.TryGetValue(key, out var method))
            {
                method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                _methods[key] = method;
            }
            if (method == null) return;
            try
            {
                var result = method.Invoke(mb, args);
                // A message returning an IEnumerator is started as a coroutine whatever its name,
                // Update included; Unity does this only for some messages, such as Start, and
                // reports an error for Update.
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void Report(Exception e)
        {
            Debug.LogException(e);
            ScriptException?.Invoke(e);
        }

        internal static void StepCoroutine(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var routine = co.stack.Peek();
                    if (!routine.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    var current = routine.Current;
                    if (current is WaitForSeconds wait)
                    {
                        co.waitUntil = Time.time + wait.seconds;
                    }
                    else if (current is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    else if (current is Coroutine inner)
                    {
                        co.stack.Push(WaitFor(inner));
                        continue;
                    }
                    // Any other yielded value, null or a WaitForEndOfFrame, resumes at the next
                    // Step; Unity resumes WaitForEndOfFrame later in the same frame.
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        private static IEnumerator WaitFor(Coroutine inner)
        {
            while (!inner.done) yield return null;
        }
    }
}
