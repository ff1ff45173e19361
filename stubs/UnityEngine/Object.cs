// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. It is not the engine: it holds what the scripts set
// and read, and EngineHost (Host.cs) plays the engine's part of waking objects and sending messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        public virtual string name { get; set; }

        internal virtual bool Dead => m_destroyed;
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => EngineHost.Clone(original, null);
        public static void Destroy(Object obj) => EngineHost.Destroy(obj);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => m_destroyed || gameObject.m_destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.m_awoken && gameObject.activeInHierarchy)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        public void Invoke(string methodName, float time) => EngineHost.AddTimer(this, methodName, time, () => EngineHost.Call(this, methodName));
        public void CancelInvoke(string methodName) => EngineHost.CancelTimers(this, methodName);
        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine handle that StopCoroutine can also
        /// take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public void StartCoroutine(string methodName) => EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName), methodName);
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutine(this, methodName);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            m_components.Add(transform);
            EngineHost.s_roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => ActiveChain && !transform.root.gameObject.m_prefab;
        internal bool ActiveChain => !m_destroyed && m_activeSelf && (transform.m_parent is null || transform.m_parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c is T t && !c.m_destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);

        public T GetComponentInChildren<T>() => ActiveChain ? FindInChildren<T>(this) : default;

        static T FindInChildren<T>(GameObject go)
        {
            var found = go.GetComponent<T>();
            if (found != null) return found;
            foreach (var child in go.transform.m_children)
            {
                if (!child.gameObject.m_activeSelf) continue;
                found = FindInChildren<T>(child.gameObject);
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_type) == null) AddComponent(r.m_type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy && !EngineHost.s_loading) EngineHost.Wake(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_components.ToArray()) if (c is MonoBehaviour mb && !mb.Dead) EngineHost.Call(mb, methodName, value);
        }

        public void BroadcastMessage(string methodName, object parameter = null)
        {
            SendMessage(methodName, parameter);
            foreach (var child in transform.m_children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter);
        }

        /// <summary>
        /// The options are ignored, so RequireReceiver logs nothing when no component answers,
        /// unlike Unity, which logs an error.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, (object)null);

        public static GameObject Find(string name) => EngineHost.All().FirstOrDefault(g => g.name == name);
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public Transform root => m_parent is null ? this : m_parent.root;
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        public Vector3 position
        {
            get => m_parent is null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent is null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            return m_parent is null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(localRotation) * ((m_parent is null ? p : m_parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>
        /// localScale is left unchanged even when worldPositionStays is true, whereas Unity adjusts
        /// it to keep the world scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            if (m_parent is null) EngineHost.s_roots.Remove(gameObject); else m_parent.m_children.Remove(this);
            m_parent = p;
            if (p is null) EngineHost.s_roots.Add(gameObject); else p.m_children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            EngineHost.ActiveChanged(gameObject, was);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// Takes one type per attribute, where Unity's RequireComponent also has constructors for two
    /// and three types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type m_type;
        public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
    }
}
