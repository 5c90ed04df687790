// Stand-in of the Unity engine: objects, destroy and null semantics, Instantiate (cloning of prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of engine objects: a destroyed object equals null and is false as a bool.</summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys at the end of the frame: a GameObject with its children, or one component.</summary>
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            // Marks the root even when called on a child, whereas Unity keeps only root objects
            // and warns otherwise.
            go.transform.root.gameObject.kept = true;
        }

        /// <summary>First live component (or GameObject) of that type on an active scene object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (!Alive(go) || go.isAsset || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                    if (Alive(c) && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, position, rotation);

        internal Object ShallowClone() => (Object)MemberwiseClone();
    }

    /// <summary>A data asset (not on a GameObject).</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Only runs the constructor and sends no message, whereas Unity also calls Awake and
            // OnEnable on a new ScriptableObject.
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            return o;
        }
    }

    /// <summary>Marks a private field as serialized (copied by Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// Instantiate: the hierarchy is rebuilt with components made by their constructors, then the
    /// serialized fields are copied; references into the cloned hierarchy point at the clones.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // Copies every field as it is, serialized or not, so lists and other reference
                // fields are shared with the original; Unity's Instantiate of a ScriptableObject
                // copies only serialized data, into new instances.
                var copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                if (copy is Texture2D t) t.pixels = (Color[])t.pixels.Clone();
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            Engine.holdWake++;
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, null, map, pairs);
                root.name = srcRoot.name + "(Clone)";
                root.transform.lp = position ?? srcRoot.transform.position;
                root.transform.lr = rotation ?? srcRoot.transform.rotation;
                foreach (var (src, dst) in pairs) CopyComponent(src, dst, map);
            }
            finally { Engine.holdWake--; }
            Engine.Wake(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name);
            dst.activeSelfField = src.activeSelfField;
            dst.tagField = src.tagField;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            var st = src.transform; var dt = dst.transform;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            if (parent != null) { dt._parent = parent; parent.children.Add(dt); }
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var nc = dst.AddComponentInternal(c.GetType());
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in st.children.ToArray())
                if (Object.Alive(child)) CloneTree(child.gameObject, dt, map, pairs);
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Func<Object, Object> remap = o => Remap(o, map);
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) continue; // engine classes copy their own state below
                CopyFields(t, src, dst, map, 0);
            }
            dst.CopyEngineState(src, remap);
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            if ((object)o == null) return null;
            if (map.TryGetValue(o, out var m)) return m;
            return Object.Alive(o) ? o : null;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
            if (f.IsPublic) return !f.IsInitOnly;
            return f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in t.GetFields(Fields))
            {
                if (!IsSerialized(f)) continue;
                if (!CanSerialize(f.FieldType)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth));
            }
        }

        static void CopyAllSerialized(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                CopyFields(t, src, dst, map, depth);
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // A struct defined outside the engine classes is not copied and keeps the value its
            // constructor gave, unlike Unity, which copies the fields of custom structs marked
            // Serializable.
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        static bool IsElement(Type t) =>
            !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && CanSerialize(t);

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly;

        static object CloneValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return Remap(o, map);
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), t.GetElementType(), map, depth), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var e in list) nl.Add(CloneValue(e, et, map, depth));
                return nl;
            }
            if (depth >= 7) return null; // the engine's serialization depth limit
            var n = Activator.CreateInstance(t, true);
            CopyAllSerialized(v, n, map, depth + 1);
            return n;
        }
    }
}
