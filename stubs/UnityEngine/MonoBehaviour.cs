// Stand-in for UnityEngine's MonoBehaviour (see README): the base of scripts. The engine calls their message methods
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...) by name, private ones too;
// coroutines and InvokeRepeating run in the frame loop (see Coroutines.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;        // Awake has run
        internal bool m_EnabledState;  // OnEnable was sent last (active in a live hierarchy and enabled)
        internal bool m_Started;       // Start has run

        /// <summary>Runs routine up to its first yield now, then on in the frame loop; null if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such coroutine method on " + GetType().Name);
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutines.Start(this, routine, methodName);
        }

        /// <summary>Stops the coroutines that StartCoroutine(methodName) started on this script.</summary>
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_MethodName == methodName); }

        /// <summary>Calls the method after time seconds, then every repeatRate seconds (scaled time).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.AddInvoke(this, methodName, time, repeatRate); }
    }

    // Message methods looked up by name through the class chain (most derived first), private ones included.
    internal sealed class Messages
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;

        static readonly Dictionary<Type, Messages> s_ByType = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Named = new Dictionary<(Type, string), MethodInfo[]>();

        internal static Messages Of(Type type)
        {
            if (s_ByType.TryGetValue(type, out var m)) return m;
            m = new Messages
            {
                Awake = Plain(type, "Awake"), OnEnable = Plain(type, "OnEnable"), Start = Plain(type, "Start"),
                FixedUpdate = Plain(type, "FixedUpdate"), Update = Plain(type, "Update"),
                LateUpdate = Plain(type, "LateUpdate"), OnDisable = Plain(type, "OnDisable"),
                OnDestroy = Plain(type, "OnDestroy"),
            };
            return s_ByType[type] = m;
        }

        static MethodInfo[] Named(Type type, string name)
        {
            if (s_Named.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) list.Add(m);
            return s_Named[(type, name)] = list.ToArray();
        }

        /// <summary>The method to call with value: one that takes it, else one without parameters (else, for a null
        /// value, one that takes a reference).</summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null, takesNull = null;
            foreach (var m in Named(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (value != null) { if (ps[0].ParameterType.IsInstanceOfType(value)) return m; }
                else if (!ps[0].ParameterType.IsValueType && takesNull == null) takesNull = m;
            }
            return none ?? takesNull;
        }

        static MethodInfo Plain(Type type, string name)
        {
            foreach (var m in Named(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }
    }
}
