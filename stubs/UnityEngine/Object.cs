// Stands in for Unity's UnityEngine.Object API (identity, fake-null, Instantiate, Destroy); it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++lastId;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool Alive(Object o) { return !(o is null) && !o.destroyed; }

        // Unity's fake null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        #region Instantiate
        public static Object Instantiate(Object original) { return Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

        // Deep copy of the GameObject tree; references into the copied tree point at the copies, others are shared.
        static Object Clone(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            // An original that is neither a GameObject nor a Component, such as a Material or a
            // TextAsset, fails this cast with InvalidCastException, whereas Unity's Instantiate
            // clones such an asset by itself.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineHost.BeginBuild(EngineHost.InAsset);
            try
            {
                GameObject copy = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                copy.name = src.name + "(Clone)";
                return (Object)map[original];
            }
            finally { EngineHost.EndBuild(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.active = src.active;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                EngineHost.Added(n);
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        // Copies what Unity serializes: fields of plain values, assets and tree objects, arrays, lists and
        // [Serializable] classes (these only from public or [SerializeField] fields). Other fields keep the new
        // component's own values.
        static void CopyFields(object s, object d, Type t, Dictionary<object, object> map)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(s);
                    // Private fields without SerializeField are still copied when they hold a
                    // value type, string, Object or list, unlike Unity, which does not serialize
                    // them and leaves the clone's own initial values there.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (v != null && !(v is string) && !(v is Object) && !(v is IList) && !v.GetType().IsValueType
                        && !(serialized && v.GetType().IsDefined(typeof(SerializableAttribute), false))) continue;
                    f.SetValue(d, CopyValue(v, map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object done;
            if (map.TryGetValue(v, out done) || v is Object) return done ?? v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Registering the copy before filling it makes every reference to one [Serializable]
            // instance lead to one shared copy, while Unity serializes such classes inline and
            // gives each field its own copy.
            map[v] = copy;
            CopyFields(v, copy, t, map);
            return copy;
        }
        #endregion

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) { Transform t = go.transform; while (!(t.parent is null)) t = t.parent; t.gameObject.keep = true; }
        }
    }
}
