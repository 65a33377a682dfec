// Stand-in for Unity's UnityEngine.GameObject: active flags, tag, layer, components, Find,
// FindWithTag, SendMessage; plus the host's GameObject.CreatePrefab (an asset outside every scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal string m_Tag = "Untagged";
        internal bool m_Keep;   // DontDestroyOnLoad
        internal bool m_Asset;  // a prefab root: no messages, not in any scene
        Transform m_Transform;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            m_Name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.objects.Add(this);
        }

        // The host's prefab: a GameObject that is an asset. Children parented under it belong to it.
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.m_Asset = true;
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored as the tag here, while Unity's tag setter rejects a tag that is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            EngineLoop.SyncTree(this);
        }

        // In a scene (not destroyed, not part of an asset).
        internal bool InScene
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return !t.gameObject.m_Asset;
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            EngineLoop.Sync(this);
            return c;
        }

        // Adds without messages. A RectTransform takes the place of the Transform, as in Unity.
        internal Component AddRaw(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(Transform) || m_Transform is RectTransform) return m_Transform;
                RectTransform r = new RectTransform();
                r.m_GameObject = this;
                r.m_LocalPosition = m_Transform.m_LocalPosition;
                r.m_LocalRotation = m_Transform.m_LocalRotation;
                r.m_LocalScale = m_Transform.m_LocalScale;
                r.m_Parent = m_Transform.m_Parent;
                if (r.m_Parent != null) r.m_Parent.m_Children[r.m_Parent.m_Children.IndexOf(m_Transform)] = r;
                foreach (Transform child in m_Transform.m_Children) { child.m_Parent = r; r.m_Children.Add(child); }
                m_Components[0] = r;
                m_Transform = r;
                return r;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Self first, then the children depth first; inactive objects are skipped.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (activeInHierarchy) Collect(m_Transform, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list)
        {
            foreach (Component c in t.gameObject.m_Components) if (c is T x) list.Add(x);
            foreach (Transform child in t.m_Children) if (child.gameObject.m_Active) Collect(child, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects)
                if (go.m_Name == name && go.InScene && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object carries simply gives null here, with no check that the tag is
        /// defined, while Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.objects)
                if (go.m_Tag == tag && go.InScene && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && EngineLoop.Send(mb, methodName, value)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
