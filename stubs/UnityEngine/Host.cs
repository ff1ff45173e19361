// Stand-in for the part of the Unity engine that runs a scene: it loads the objects a host builds,
// wakes them (Awake, OnEnable), sends messages by name, clones hierarchies and runs frames (Start,
// physics step, Update, tweens, Invoke, coroutines, LateUpdate). The example and the tests call
// LoadScene to build a scene and Frame or Run to play frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Timer { public MonoBehaviour owner; public string name; public double due; public Action action; }
        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public double wake; public int frame; }

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> s_resources = new Dictionary<string, GameObject>();
        static readonly List<Timer> s_timers = new List<Timer>();
        static readonly List<Routine> s_routines = new List<Routine>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool s_loading;
        static int s_frame;

        /// <summary>A fresh scene: no objects, time 0, and every stand-in back to its start.</summary>
        public static void Reset()
        {
            s_roots.Clear(); s_resources.Clear(); s_timers.Clear(); s_routines.Clear(); s_toDestroy.Clear();
            Time.s_time = 0; Time.deltaTime = 0; s_frame = 0;
            Physics.Reset(); Input.Reset(); AudioSource.s_played.Clear();
            LeanTween.Reset(); Lean.LeanPool.Reset(); PhotonNetwork.Reset(); Messenger.Cleanup();
        }

        /// <summary>Builds a scene the way the engine loads one: objects wake together once built.</summary>
        public static void LoadScene(Action build)
        {
            var before = s_roots.ToList();
            s_loading = true;
            try { build(); }
            finally { s_loading = false; }
            foreach (var go in s_roots.Except(before).ToList()) Awaken(go);
        }

        /// <summary>Keeps a host-made object out of the scene as a prefab, loadable by its name.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.m_prefab = true;
            s_roots.Remove(go);
            s_resources[go.name] = go;
            return go;
        }

        public static void Run(float seconds, float deltaTime = 1f / 60)
        {
            for (int i = 0, n = (int)Math.Round(seconds / deltaTime); i < n; i++) Frame(deltaTime);
        }

        public static void Frame(float deltaTime = 1f / 60)
        {
            s_frame++;
            Time.deltaTime = deltaTime;
            Time.s_time += deltaTime;
            foreach (var b in Behaviours()) Begin(b);
            // Physics steps once per frame by the frame's deltaTime, and FixedUpdate is never
            // sent. Unity runs FixedUpdate and its physics step on a fixed timestep instead, zero
            // or more times a frame.
            Physics.Step(deltaTime);
            foreach (var b in Behaviours()) { Begin(b); if (Live(b)) Call(b, "Update"); }
            LeanTween.Step(deltaTime);
            RunTimers();
            RunRoutines();
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "LateUpdate");
            FlushDestroyed();
            Input.EndFrame();
        }

        #region Objects
        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>(s_roots.Where(g => g.activeInHierarchy).Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.m_children.Count - 1; i >= 0; i--)
                    if (go.transform.m_children[i].gameObject.m_activeSelf) stack.Push(go.transform.m_children[i].gameObject);
            }
        }

        internal static IEnumerable<Component> Tree(GameObject go) =>
            go.m_components.Concat(go.transform.m_children.SelectMany(c => Tree(c.gameObject)));

        static List<MonoBehaviour> Behaviours() => All().SelectMany(g => g.m_components).OfType<MonoBehaviour>().Where(b => b.m_enabled).ToList();
        static bool Live(MonoBehaviour b) => !b.Dead && b.m_enabled && b.gameObject.activeInHierarchy;

        static void Begin(MonoBehaviour b)
        {
            if (b.m_started || !Live(b)) return;
            b.m_started = true;
            // The value Call returns is dropped, so a Start declared to return IEnumerator never
            // runs its body here. Unity runs such a Start as a coroutine.
            Call(b, "Start");
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.Dead) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.m_enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToList()) Wake(c);
            foreach (var child in go.transform.m_children.ToList()) Awaken(child.gameObject);
        }

        static void Sleep(GameObject go)
        {
            foreach (var c in go.m_components.ToList())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
                s_routines.RemoveAll(r => ReferenceEquals(r.owner, mb));
            }
            foreach (var child in go.transform.m_children.ToList()) if (child.gameObject.m_activeSelf) Sleep(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (s_loading || was == go.activeInHierarchy) return;
            if (was) Sleep(go); else Awaken(go);
        }

        internal static GameObject Clone(GameObject original, Action<GameObject> setup)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(original, map);
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component src)) continue;
                // Only public fields are copied, so a private field marked SerializeField starts
                // at its default in the clone. Unity's Instantiate copies that field too.
                foreach (var f in src.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(pair.Value, Remap(f.GetValue(src), map));
                if (src is Behaviour b) ((Behaviour)pair.Value).m_enabled = b.m_enabled;
            }
            copy.m_activeSelf = false;
            setup?.Invoke(copy);
            copy.SetActive(original.m_activeSelf);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.m_components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.m_children)
            {
                var copy = CopyTree(child.gameObject, map);
                s_roots.Remove(copy);
                copy.transform.m_parent = go.transform;
                go.transform.m_children.Add(copy.transform);
            }
            return go;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (!s_toDestroy.Contains(obj)) s_toDestroy.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (s_toDestroy.Count > 0)
            {
                var obj = s_toDestroy[0];
                s_toDestroy.RemoveAt(0);
                if (obj.Dead) continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) Sleep(go);
                    // Destroyed objects get OnDisable through Sleep but never OnDestroy, which
                    // Unity sends to each destroyed behaviour.
                    foreach (var c in Tree(go)) { c.m_destroyed = true; c.gameObject.m_destroyed = true; }
                    if (go.transform.m_parent is null) s_roots.Remove(go); else go.transform.m_parent.m_children.Remove(go.transform);
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour mb && mb.m_awoken && mb.m_enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    c.m_destroyed = true;
                    c.gameObject.m_components.Remove(c);
                }
            }
        }
        #endregion

        #region Messages
        /// <summary>Calls a message by name, private ones and base classes included; the most derived declaration wins.</summary>
        internal static object Call(MonoBehaviour target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!s_methods.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                s_methods[key] = method;
            }
            return method == null ? null : Invoke(method, target, method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void AddTimer(MonoBehaviour owner, string name, float delay, Action action) =>
            s_timers.Add(new Timer { owner = owner, name = name, due = Time.s_time + delay, action = action });

        internal static void CancelTimers(MonoBehaviour owner, string name) =>
            s_timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && t.name == name);

        static void RunTimers()
        {
            foreach (var t in s_timers.Where(t => t.due <= Time.s_time + 1e-5).OrderBy(t => t.due).ToList())
                if (s_timers.Remove(t) && (t.owner is null || !t.owner.Dead)) t.action();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            if (Advance(r)) s_routines.Add(r);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) =>
            s_routines.RemoveAll(r => ReferenceEquals(r.owner, owner) && r.name == name);

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.frame = s_frame;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, just
            // resumes on a later frame. Unity waits for a yielded coroutine to finish first.
            r.wake = r.body.Current is WaitForSeconds w ? Time.s_time + w.m_seconds : 0;
            return true;
        }

        static void RunRoutines()
        {
            foreach (var r in s_routines.ToList())
            {
                if (!s_routines.Contains(r) || r.frame >= s_frame || r.wake > Time.s_time + 1e-5) continue;
                if (r.owner.Dead || !Advance(r)) s_routines.Remove(r);
            }
        }
        #endregion
    }
}
