// Stand-in for UnityEngine's Object (see README): the base of every engine object. A destroyed object compares equal
// to null and converts to false; Destroy takes effect at the end of the frame, DestroyImmediate at once; Instantiate
// copies a whole hierarchy (see Cloner below); FindObjectOfType looks among the active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Dying;   // being destroyed: its OnDisable/OnDestroy are running

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        /// <summary>
        /// Only the very same instance is equal here, so a destroyed object's Equals(null) gives
        /// false; Unity's Equals goes the way of ==, where a destroyed object equals null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys obj at the end of the frame (t seconds of scaled time later when t > 0).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Lifecycle.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Lifecycle.DestroyNow(obj);
        }

        /// <summary>Keeps a root GameObject (or the root a component sits on) alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Lifecycle.FindAll(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Lifecycle.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    // Instantiate's copy: every GameObject of the hierarchy with its components. Component fields of the class chain
    // (private ones too, but not [NonSerialized] ones, which keep the fresh component's values) are copied; references
    // to objects inside the copied hierarchy point at the copies, other engine objects are shared; arrays, the
    // System.Collections.Generic collections and the instances of non-framework classes are copied deeply; delegates whose
    // target was copied are bound to the copy.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var type = original.GetType();
                var copy = (Object)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
                map[original] = copy;
                // Every field is copied here, [NonSerialized] ones too, whereas Unity's
                // Instantiate copies only an object's serialized data.
                CopyFields(original, copy, map, true);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            GameObject root;
            var pairs = new List<KeyValuePair<Component, Component>>();
            Lifecycle.defer++;
            try
            {
                root = CloneTree(source, null, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map, false);
                root.m_Name = source.m_Name + "(Clone)";
                var t = root.m_Transform;
                t.m_LocalPosition = source.m_Transform.position;
                t.m_LocalRotation = source.m_Transform.rotation;
            }
            finally { Lifecycle.defer--; }
            Lifecycle.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.m_Name);
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Layer = src.m_Layer;
            dst.m_Tag = src.m_Tag;
            var s = src.m_Transform; var d = dst.m_Transform;
            d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
            if (parent != null) { d.m_Parent = parent; parent.m_Children.Add(d); }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = dst.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in s.m_Children.ToArray())
                if (!child.m_Destroyed) CloneTree(child.m_GameObject, d, map, pairs);
            return dst;
        }

        const System.Reflection.BindingFlags kFields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
        {
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(kFields))
                    if (all || (f.Attributes & System.Reflection.FieldAttributes.NotSerialized) == 0) f.SetValue(dst, CloneValue(f.GetValue(src), map));
        }

        static bool IsFramework(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return n.StartsWith("System", StringComparison.Ordinal) || n == "mscorlib" || n == "netstandard"
                || n.StartsWith("Microsoft", StringComparison.Ordinal);
        }

        static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();
        static bool HasRefs(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsPointer) return false;
            if (!t.IsValueType) return true;
            if (s_HasRefs.TryGetValue(t, out bool r)) return r;
            s_HasRefs[t] = false;
            foreach (var f in t.GetFields(kFields)) if (HasRefs(f.FieldType)) { r = true; break; }
            return s_HasRefs[t] = r;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var type = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsValueType)
            {
                if (!HasRefs(type)) return v;
                var box = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var f in type.GetFields(kFields)) f.SetValue(box, CloneValue(f.GetValue(v), map));
                return box;
            }
            if (v is string || v is Type || v is System.Reflection.MemberInfo) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate del) return Rebind(del, map);
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1 && HasRefs(type.GetElementType()))
                    for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            if (IsFramework(type))
            {
                if (!type.IsGenericType || type.Namespace != "System.Collections.Generic") return v;
                object n;
                var comparer = type.GetProperty("Comparer")?.GetValue(v);
                try { n = comparer != null ? Activator.CreateInstance(type, comparer) : Activator.CreateInstance(type); }
                catch (Exception) { return v; }
                map[v] = n;
                if (v is System.Collections.IDictionary dict)
                    foreach (System.Collections.DictionaryEntry e in dict) ((System.Collections.IDictionary)n)[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                else if (v is System.Collections.IList list)
                    foreach (var x in list) ((System.Collections.IList)n).Add(CloneValue(x, map));
                else
                {
                    var add = type.GetMethod("Add", type.GetGenericArguments()) ?? type.GetMethod("Enqueue");
                    if (add == null) { map[v] = v; return v; }
                    foreach (var x in (System.Collections.IEnumerable)v) add.Invoke(n, new[] { CloneValue(x, map) });
                }
                return n;
            }
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            map[v] = copy;
            for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(kFields)) f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }

        static Delegate Rebind(Delegate del, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var d in del.GetInvocationList())
            {
                var target = d.Target;
                object mapped = null;
                bool moved = target != null && map.TryGetValue(target, out mapped) && !ReferenceEquals(mapped, target);
                result = Delegate.Combine(result, moved ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
            }
            return result;
        }
    }
}
