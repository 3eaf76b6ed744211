// Stand-in for UnityEngine's coroutine types (see README): YieldInstruction, WaitForSeconds (scaled time),
// WaitForEndOfFrame and Coroutine, and the scheduler that resumes coroutines and runs InvokeRepeating in the
// frame loop. A coroutine runs to its first yield when started; `yield return null` (or any other value) resumes it in
// the next frame after Update, WaitForSeconds once that much scaled time has passed, WaitForEndOfFrame after
// LateUpdate, a Coroutine when that one has ended, an IEnumerator runs as a nested coroutine. Coroutines end when their
// script is destroyed or its object deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Wait;           // one of the kWait values below
        internal int m_Frame;          // the first frame in which it may resume
        internal double m_Until;       // WaitForSeconds: scaled time to reach
        internal Coroutine m_WaitFor;  // a coroutine to wait for

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        const int kNextFrame = 0, kSeconds = 1, kEndOfFrame = 2, kCoroutine = 3;
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (owner.m_Destroyed || owner.m_GameObject.IsAsset || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        // runs the coroutine to its next yield and records what it waits for
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_WaitFor = y as Coroutine;
                if (co.m_WaitFor != null) co.m_Wait = kCoroutine;
                else if (y is WaitForEndOfFrame) co.m_Wait = kEndOfFrame;
                else if (y is WaitForSeconds w) { co.m_Wait = kSeconds; co.m_Until = Time.s_Time + w.m_Seconds; }
                else co.m_Wait = kNextFrame;
                bool thisFrame = co.m_Wait == kEndOfFrame && Lifecycle.inFrame && !Lifecycle.endOfFrame;
                co.m_Frame = Time.s_FrameCount + (thisFrame ? 0 : 1);
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_Wait == kEndOfFrame) return endOfFrame && Time.s_FrameCount >= co.m_Frame;
            if (endOfFrame) return false;
            switch (co.m_Wait)
            {
                case kCoroutine: return co.m_WaitFor.m_Done;
                case kSeconds: return Time.s_FrameCount >= co.m_Frame && Time.s_Time >= co.m_Until - 1e-6;
                default: return Time.s_FrameCount >= co.m_Frame;
            }
        }

        /// <summary>Resumes the coroutines due in this phase (after Update, or at the end of the frame).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Owner.m_Destroyed) co.m_Done = true;
                if (!co.m_Done && Ready(co, endOfFrame)) Step(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in s_Running) if (co.m_Owner == owner && which(co)) co.m_Done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_Time + time, rate = rate });
        }

        /// <summary>Calls the invokes that are due (each at most once a frame), whether the object is active or not.</summary>
        internal static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.owner.m_Destroyed || Time.s_Time < i.due - 1e-6) continue;
                i.due += Math.Max(i.rate, 1e-4f);
                var m = Messages.Find(i.owner.GetType(), i.method, null);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                Lifecycle.Call(i.owner, m, null);
            }
            s_Invokes.RemoveAll(i => i.owner.m_Destroyed);
        }

        internal static void Clear()
        {
            s_Running.Clear();
            s_Invokes.Clear();
        }
    }
}
