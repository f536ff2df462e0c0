// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        public string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb)
            {
                return la == lb;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override string ToString() { return m_Name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// Builds a copy of a prefab loaded from Resources under the parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Prefab.Clone(original, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj))
            {
                Engine.QueueDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            Engine.KeepOnLoad(go.transform.root.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsTemplate;
        internal bool m_Dying;
        internal Prefab.Node m_Node;
        Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isTemplate)
        {
            this.name = name;
            m_IsTemplate = isTemplate;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            m_Components.Add(m_Transform);
            if (!isTemplate)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform { get { return m_Transform; } }

        internal void UseRectTransform()
        {
            RectTransform rect = new RectTransform();
            rect.Attach(this);
            m_Components[m_Components.IndexOf(m_Transform)] = rect;
            m_Transform = rect;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsTemplate)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, which calls OnEnable when an object is activated and OnDisable when it
            // is deactivated, this stub calls neither; activating only awakes components that were
            // never awoken, through Engine.Activated, and turning an object off calls nothing.
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            if (value && activeInHierarchy)
            {
                Engine.Activated(this);
            }
        }

        /// <summary>
        /// This only compares strings; Unity reports an error for a tag that is not defined, while
        /// this stub simply returns false.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentRaw(type);
            if (activeInHierarchy)
            {
                Engine.Awaken(c);
            }
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (type == typeof(RectTransform))
            {
                UseRectTransform();
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            // This returns an empty array when this object's activeSelf is false, because Collect
            // skips inactive objects; Unity's GetComponents also returns the components of an
            // inactive object.
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!includeInactive && !m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.Collect(list, includeInactive, false);
            }
        }

        /// <summary>
        /// A method that no behaviour has is skipped without any message; Unity's default
        /// SendMessage options require a receiver and log an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Engine.Call((MonoBehaviour)c, methodName, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                // This matches the whole name only, so a path with slashes is treated as a plain
                // name; Unity's GameObject.Find also accepts a hierarchy path.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        internal virtual void Attach(GameObject go)
        {
            m_GameObject = go;
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public new string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal object m_Waiting;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(m_GameObject);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            else if (!m_GameObject.m_IsTemplate)
            {
                Engine.AddRoot(m_GameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (!wasActive && m_GameObject.activeInHierarchy)
            {
                Engine.Activated(m_GameObject);
            }
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
