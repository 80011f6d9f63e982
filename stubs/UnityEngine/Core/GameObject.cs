// Stand-in for the Unity engine (UnityEngine.GameObject, Component, Behaviour, MonoBehaviour): the
// object and component model with its messages, written plainly; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_WasActive;
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool register, bool isAsset = false)
        {
            this.name = name;
            m_IsAsset = isAsset;
            var t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.Register(this);
            m_WasActive = activeInHierarchy;
        }

        public Transform transform => (Transform)m_Components[0];

        public GameObject gameObject => this;

        public int layer
        {
            get => m_Layer;
            set => m_Layer = value;
        }

        /// <summary>
        /// Any string can be set here, and CompareTag only compares strings. Unity instead throws
        /// when a tag that is not defined in the project is assigned, and logs an error when such a
        /// tag is compared.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string t) => tag == t;

        public bool activeSelf => m_ActiveSelf;

        /// <summary>True when this object and all its parents are active (and it is not a prefab asset).</summary>
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && !IsAsset
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool IsAsset => transform.root.gameObject.m_IsAsset;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.UpdateActivation(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            if (c is Transform replacement)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
                Transform old = transform;
                replacement.m_Parent = old.m_Parent;
                replacement.m_Children.AddRange(old.m_Children);
                foreach (var child in old.m_Children) child.m_Parent = replacement;
                old.m_Parent?.m_Children.Insert(old.m_Parent.m_Children.IndexOf(old), replacement);
                old.m_Parent?.m_Children.Remove(old);
                replacement.localPosition = old.localPosition;
                replacement.localRotation = old.localRotation;
                replacement.localScale = old.localScale;
                m_Components[0] = replacement;
                return replacement;
            }
            m_Components.Add(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_ActiveSelf) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        #endregion

        /// <summary>Finds an active object in the scene by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            // Only the last name is checked and, for a path, its parent's name. So "A/B/C" matches
            // any active C whose parent is named B, whereas Unity checks every name in the path.
            return Engine.AllGameObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == parts[parts.Length - 1]
                && (parts.Length == 1 || go.transform.parent != null && go.transform.parent.name == parts[parts.Length - 2]));
        }

        internal override void DestroyNow()
        {
            Engine.DestroyGameObject(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public bool CompareTag(string t) => m_GameObject.tag == t;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        internal bool m_Awakened;
        internal bool m_Started;
        internal bool m_EnabledCalled;

        /// <summary>A Behaviour's own switch; other components are always on.</summary>
        internal virtual bool IsEnabledSelf => true;

        internal override void DestroyNow()
        {
            Engine.DestroyComponent(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.UpdateEnabled(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;

        internal override bool IsEnabledSelf => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

        #endregion

        #region Invoke

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public void CancelInvoke() => Engine.CancelInvoke(this, null);

        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

        #endregion

        public static void print(object message) => Debug.Log(message);
    }
}
