// Stand-in for Unity's UnityEngine.Object: names, the destroyed-is-null comparisons, Instantiate,
// Destroy (at the end of the frame), DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is Unity's (destroyed equals null); Equals stays reference equality
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        static int s_Count;
        internal readonly int m_Id = ++s_Count; // creation order

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
            set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, position, rotation); }

        public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_Keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (c is T t) return t;
            }
            return null;
        }

        // The copy: a scene copy of the whole hierarchy with the serialized fields copied and the
        // references inside the hierarchy pointed at the copies.
        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // An Object that is neither a GameObject nor a Component fails this cast with an
            // InvalidCastException, while Unity's Instantiate copies such an object, for example a
            // ScriptableObject, on its own.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(src, map, pairs);
            foreach (var p in pairs)
            {
                Type stop = p.Key is MonoBehaviour ? typeof(MonoBehaviour) : p.Key is Behaviour ? typeof(Behaviour) : typeof(Component);
                if (!(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), stop, map);
                if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
            }
            root.m_Name = src.m_Name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.Attach(parent);
            else
            {
                t.m_LocalPosition = src.transform.position;
                t.m_LocalRotation = src.transform.rotation;
            }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            EngineLoop.SyncTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.m_Name, src.transform is RectTransform);
            map[src] = go;
            map[src.transform] = go.transform;
            go.m_Tag = src.m_Tag;
            go.layer = src.layer;
            go.m_Active = src.m_Active;
            go.transform.m_LocalPosition = src.transform.m_LocalPosition;
            go.transform.m_LocalRotation = src.transform.m_LocalRotation;
            go.transform.m_LocalScale = src.transform.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component copy = go.AddRaw(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, map, pairs).transform.Attach(go.transform);
            return go;
        }

        // Unity's serialized fields: public or [SerializeField], not [NonSerialized] or readonly;
        // an engine type's own fields are all copied (Unity serializes built-in components whole).
        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (CopyValue(f.GetValue(from), engine, map, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool CopyValue(object v, bool engine, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object r)) result = r; return true; }
            if (v is UnityEventBase e) { result = e.CloneRemapped(d => Remap(d, map)); return true; }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), engine, map, out object item); copy.SetValue(item, i); }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { CopyValue(item, engine, map, out object c); copy.Add(c); }
                result = copy;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, t, typeof(object), map);
                result = copy;
                return true;
            }
            return engine; // what Unity does not serialize keeps the copy's own default
        }

        // A listener of a copied UnityEvent: a target inside the hierarchy becomes its copy; a
        // closure (compiler-made target) is copied with its captured objects swapped.
        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            if (d == null) return null;
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                object target = Swap(one.Target, map);
                result = Delegate.Combine(result, target == one.Target ? one : Delegate.CreateDelegate(one.GetType(), target, one.Method));
            }
            return result;
        }

        static object Swap(object target, Dictionary<object, object> map)
        {
            if (target == null) return null;
            if (map.TryGetValue(target, out object r)) return r;
            Type t = target.GetType();
            if (!t.IsDefined(typeof(CompilerGeneratedAttribute), false)) return target;
            object copy = null;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(target), s = Swap(v, map);
                if (ReferenceEquals(s, v)) continue;
                if (copy == null) copy = t.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                f.SetValue(copy, s);
            }
            return copy ?? target;
        }
    }
#pragma warning restore CS0660, CS0661
}
