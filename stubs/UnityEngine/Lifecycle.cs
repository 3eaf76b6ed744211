// Part of the UnityEngine stand-in (see README), no Unity API: the engine's bookkeeping of live objects and the
// script life cycle as Unity runs it. A script's Awake runs the first time its object is active in a live (non-prefab)
// hierarchy, OnEnable each time it becomes active and enabled there, OnDisable when it stops being so, Start once
// before its first FixedUpdate/Update/LateUpdate, OnDestroy when an awoken script is destroyed. While `defer` > 0 (a
// scene builder or Instantiate is building objects) nothing is sent; the builder's objects get Awake/OnEnable after it.
// Exceptions thrown by scripts are logged as errors and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();        // in creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // in creation order
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static int defer;
        internal static bool inFrame, endOfFrame;
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Calls a script's method; an exception is logged; a returned IEnumerator starts as a coroutine.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator routine && !mb.m_Destroyed) return mb.StartCoroutine(routine);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogError((e.InnerException ?? e).ToString()); }
            return null;
        }

        static bool Live(GameObject go) { return !go.m_Destroyed && go.activeInHierarchy && !go.IsAsset; }

        /// <summary>Brings the scripts of go and of the objects below it in line with their active/enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (defer > 0 || go == null) return;
            foreach (var g in go.Subtree()) RefreshObject(g);
        }

        static void RefreshObject(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (defer > 0 || mb.m_Destroyed || mb.m_Dying || mb.m_GameObject.m_Destroyed || mb.m_GameObject.m_Dying) return;
            var go = mb.m_GameObject;
            var messages = Messages.Of(mb.GetType());
            if (!mb.m_Awoken && Live(go))
            {
                mb.m_Awoken = true;
                if (messages.Awake != null) Call(mb, messages.Awake, null);
                if (mb.m_Destroyed) return;
            }
            bool live = Live(go);
            if (mb.m_Awoken && live && mb.m_Enabled && !mb.m_EnabledState)
            {
                mb.m_EnabledState = true;
                if (!mb.m_Started) s_PendingStart.Add(mb);
                if (messages.OnEnable != null) Call(mb, messages.OnEnable, null);
            }
            else if (mb.m_EnabledState && !(live && mb.m_Enabled))
            {
                mb.m_EnabledState = false;
                if (!live) Coroutines.Stop(mb, c => true);
                if (messages.OnDisable != null) Call(mb, messages.OnDisable, null);
            }
        }

        internal static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                var list = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (var mb in list)
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    var start = Messages.Of(mb.GetType()).Start;
                    if (start != null) Call(mb, start, null);
                }
            }
        }

        internal const int kFixedUpdate = 0, kUpdate = 1, kLateUpdate = 2;

        /// <summary>FixedUpdate, Update or LateUpdate on every started script that is active and enabled.</summary>
        internal static void CallAll(int which)
        {
            RunPendingStarts();
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
                var messages = Messages.Of(mb.GetType());
                var m = which == kFixedUpdate ? messages.FixedUpdate : which == kUpdate ? messages.Update : messages.LateUpdate;
                if (m != null) Call(mb, m, null);
            }
        }

        /// <summary>Live scene objects (active, not prefab assets) of a type: GameObjects or enabled components.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (var go in objects.ToArray())
            {
                if (!Live(go)) continue;
                if (wantObjects) yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed && (!(c is Behaviour b) || b.m_Enabled)) yield return c;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_Time + t : double.NegativeInfinity));
        }

        internal static void RunPendingDestroys()
        {
            var due = s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time + 1e-6);
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
            foreach (var p in due) if (p.Key) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c.m_Dying) return;
                c.m_Dying = true;
                if (c is MonoBehaviour mb) Disable(mb);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        // OnDisable (if enabled) and OnDestroy (if awoken) before a script goes
        static void Disable(MonoBehaviour mb)
        {
            var messages = Messages.Of(mb.GetType());
            if (mb.m_EnabledState)
            {
                mb.m_EnabledState = false;
                if (messages.OnDisable != null) Call(mb, messages.OnDisable, null);
            }
            if (mb.m_Awoken)
            {
                if (messages.OnDestroy != null) Call(mb, messages.OnDestroy, null);
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Dying) return;
            var all = go.Subtree();
            foreach (var g in all) g.m_Dying = true;
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && !mb.m_Dying) { mb.m_Dying = true; Disable(mb); }
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
            }
        }

        /// <summary>Destroys the scene objects (not DontDestroyOnLoad ones, not prefabs), then builds the named scene.</summary>
        internal static void LoadScene(string name)
        {
            pendingScene = null;
            var doomed = objects.FindAll(go => !go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.m_IsAssetRoot);
            // As Unity closes a scene: every script hears OnDisable before any of its objects goes.
            foreach (var root in doomed)
                foreach (var g in root.Subtree())
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_EnabledState)
                        {
                            mb.m_EnabledState = false;
                            var onDisable = Messages.Of(mb.GetType()).OnDisable;
                            if (onDisable != null) Call(mb, onDisable, null);
                        }
            foreach (var go in doomed) DestroyObject(go);
            Compact();
            activeScene = name;
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with Host.RegisterScene.");
                return;
            }
            defer++;
            try { build(); }
            catch (Exception e) { Debug.LogError("Building scene '" + name + "' failed: " + e); }
            finally { defer--; }
            if (defer == 0)
                foreach (var go in objects.ToArray()) if (!go.m_Destroyed) RefreshObject(go);
        }

        internal static void Compact()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>Destroys every object (prefabs too) and forgets all pending work.</summary>
        internal static void Reset()
        {
            defer = 0;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyObject(go);
            objects.Clear();
            behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            Coroutines.Clear();
            pendingScene = null;
            activeScene = "";
            inFrame = endOfFrame = false;
        }
    }
}
