// Stand-in for UnityEngine's GameObject (see README): a named object with a Transform and components, active or not,
// with a layer and a tag. AddComponent runs Awake and OnEnable at once when the object is active in a live hierarchy;
// SetActive and SetActiveRecursively send OnEnable/OnDisable (and the first Awake) through the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAssetRoot;   // a prefab made by Host.CreatePrefab: no lifecycle below it
        internal bool m_DontDestroy;
        internal int m_Layer;
        internal string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = (Transform)CreateComponent(typeof(Transform));
            Lifecycle.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        /// <summary>Legacy form: reads activeInHierarchy, writes like SetActive.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Lifecycle.Refresh(this);
        }

        /// <summary>Legacy: sets the active state of this object and of every object below it.</summary>
        public void SetActiveRecursively(bool state)
        {
            foreach (var go in Subtree()) go.m_ActiveSelf = state;
            Lifecycle.Refresh(this);
        }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        // the root of a prefab asset (not a scene object)
        internal bool IsAsset
        {
            get
            {
                var t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject.m_IsAssetRoot;
            }
        }

        // this object and every object below it, parents before children
        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(m_Transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                list.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        internal Component CreateComponent(Type type)
        {
            var previous = Component.s_Owner;
            Component.s_Owner = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { Component.s_Owner = previous; }
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) Lifecycle.behaviours.Add(mb);
            return c;
        }

        /// <summary>Adds a component of that type (first the components its [RequireComponent] asks for, if missing).</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType.Name + " to " + m_Name);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
            var c = CreateComponent(componentType);
            if (c is MonoBehaviour mb) Lifecycle.RefreshBehaviour(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // components of this object and the objects below it (depth first); inactive objects are skipped unless asked
        internal List<T> InChildren<T>(bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            if (!includeInactive && !activeInHierarchy) return list;
            var stack = new Stack<Transform>();
            stack.Push(m_Transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!includeInactive && !t.m_GameObject.m_ActiveSelf) continue;
                foreach (var c in t.m_GameObject.m_Components)
                    if (c is T x) { list.Add(x); if (firstOnly) return list; }
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = InChildren<T>(includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InChildren<T>(includeInactive, false).ToArray(); }

        /// <summary>An active scene object by name, or by path ("A/B/C"; a leading '/' means A is a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            var parts = name.Trim('/').Split('/');
            foreach (var go in Lifecycle.objects.ToArray())
            {
                if (go.m_Destroyed || go.m_Name != parts[0] || (rooted && go.m_Transform.m_Parent != null)) continue;
                if (!go.activeInHierarchy || go.IsAsset) continue;
                var found = FindPath(go.m_Transform, parts, 1);
                if (found != null) return found.m_GameObject;
            }
            return null;
        }

        static Transform FindPath(Transform t, string[] parts, int index)
        {
            if (index == parts.Length) return t;
            foreach (var child in t.m_Children)
            {
                if (child.m_GameObject.m_Name != parts[index] || !child.m_GameObject.m_ActiveSelf) continue;
                var found = FindPath(child, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>Calls the method of that name (private too) on every enabled MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            int receivers = 0;
            if (!m_Destroyed && activeInHierarchy)
                foreach (var c in m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.m_Enabled || mb.m_Destroyed) continue;
                    var m = Messages.Find(mb.GetType(), methodName, value);
                    if (m == null) continue;
                    receivers++;
                    Lifecycle.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
