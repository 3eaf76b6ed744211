// Stand-in for UnityEngine's legacy animation (see README): Animation, AnimationState, AnimationClip, TrackedReference,
// WrapMode, PlayMode. Nothing is sampled or posed: each named state keeps its clip, time, speed, weight, layer and wrap
// mode, and the frame loop advances the playing ones (Animation.AdvanceAll) and runs cross-fades and queued clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>Compared by reference; a reference whose object is gone (a removed state) equals null.</summary>
    public class TrackedReference
    {
        internal virtual bool Alive => true;

        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            bool xNull = ReferenceEquals(x, null) || !x.Alive, yNull = ReferenceEquals(y, null) || !y.Alive;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y) => !(x == y);
        public override bool Equals(object o) => o is TrackedReference t ? this == t : o == null && !Alive;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length) { this.name = name; this.length = length; } // host's side, not a Unity API

        /// <summary>Seconds. The setter is the host's side (Unity reads it from the imported clip).</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        public bool enabled;
        public float weight;
        public WrapMode wrapMode;
        public float time;
        public float speed = 1f;
        public int layer;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length => clip != null ? clip.length : 0f;

        internal bool removed, queuedClone, waiting, backward, fading, stopAtFadeEnd;
        internal float fadeTarget, fadeRate, queuedFade;

        internal override bool Alive => !removed;
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip.</summary>
        public AnimationClip clip;
        WrapMode m_WrapMode;
        List<AnimationState> m_States = new List<AnimationState>();

        /// <summary>Sets the wrap mode of every state; states whose own mode is Default use it.</summary>
        public WrapMode wrapMode
        {
            get => m_WrapMode;
            set { m_WrapMode = value; foreach (var s in m_States) s.wrapMode = value; }
        }

        /// <summary>The state of that name, or null.</summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in m_States)
                    if (s.name == name) return s;
                return null;
            }
        }

        /// <summary>Adds a state named newName playing clip (replaces the clip of an existing state of that name).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            var s = this[newName];
            if (s == null) m_States.Add(s = new AnimationState { name = newName, wrapMode = clip.wrapMode });
            s.clip = clip;
        }

        /// <summary>Removes the clip of that state name and every state playing it.</summary>
        public void RemoveClip(string clipName)
        {
            var named = this[clipName];
            if (named == null) return;
            foreach (var s in m_States.ToArray())
                if (s == named || (named.clip != null && s.clip == named.clip)) Remove(s);
        }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            var s = this[animation];
            if (s == null) return false;
            StopOthers(s, mode, 0f, true);
            s.enabled = true;
            s.weight = 1f;
            s.fading = false;
            return true;
        }

        /// <summary>Plays the default clip (clip), by its name.</summary>
        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>Fades the state in to weight 1 over fadeLength seconds and the others (by mode) out, then stops them.</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            var s = this[animation];
            if (s == null) return;
            StopOthers(s, mode, fadeLength, true);
            s.enabled = true;
            FadeTo(s, 1f, fadeLength, false);
        }

        /// <summary>
        /// Queues a copy of the state (named "NAME - Queued Clone") that cross-fades in once nothing else plays in its layer,
        /// and is removed when it stops. Returns the copy.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
        {
            var s = this[animation];
            if (s == null) return null;
            var q = s.Copy();
            q.name = animation + " - Queued Clone";
            q.queuedClone = q.waiting = true;
            q.enabled = q.fading = q.backward = q.removed = false;
            q.time = q.weight = 0f;
            q.queuedFade = fadeLength;
            m_States.Add(q);
            StartQueued();
            return q;
        }

        public void Stop(string name)
        {
            var s = this[name];
            if (s != null) StopState(s);
        }

        void StopOthers(AnimationState s, PlayMode mode, float fadeLength, bool dropQueued)
        {
            foreach (var o in m_States.ToArray())
            {
                if (o == s || (mode != PlayMode.StopAll && o.layer != s.layer)) continue;
                if (o.waiting) { if (dropQueued) Remove(o); }
                else if (o.enabled) FadeTo(o, 0f, fadeLength, true);
            }
        }

        void FadeTo(AnimationState s, float target, float length, bool stop)
        {
            s.fading = false;
            if (length <= 0f || s.weight == target)
            {
                s.weight = target;
                if (stop) StopState(s);
                return;
            }
            s.fading = true;
            s.fadeTarget = target;
            s.fadeRate = Mathf.Abs(target - s.weight) / length;
            s.stopAtFadeEnd = stop;
        }

        // As Unity stops a state: disabled, rewound, no weight; a finished queued copy goes away.
        void StopState(AnimationState s)
        {
            s.enabled = s.fading = s.backward = false;
            s.time = s.weight = 0f;
            if (s.queuedClone) Remove(s);
        }

        void Remove(AnimationState s)
        {
            s.removed = true;
            m_States.Remove(s);
        }

        void StartQueued()
        {
            var states = m_States;
            foreach (var q in states.ToArray())
            {
                if (!q.waiting) continue;
                bool busy = false;
                foreach (var o in states)
                    if (o.enabled && o.layer == q.layer) busy = true;
                if (busy) continue;
                q.waiting = false;
                q.enabled = true;
                FadeTo(q, 1f, q.queuedFade, false);
            }
        }

        /// <summary>
        /// The frame loop calls this once a frame: every enabled state of every active, enabled Animation advances its time
        /// by dt * speed. Loop wraps the time into 0..length, PingPong runs it back and forth, ClampForever holds it at the
        /// end (still enabled), Once and Default stop the state at the end (disabled, time 0). Fades move weights linearly
        /// and stop the faded-out states; queued copies start when their layer is free.
        /// </summary>
        internal static void AdvanceAll(float dt)
        {
            foreach (var a in FindObjectsOfType<Animation>()) a.Advance(dt);
        }

        void Advance(float dt)
        {
            foreach (var s in m_States.ToArray())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed * (s.backward ? -1f : 1f);
                Wrap(s);
                if (!s.enabled || !s.fading) continue;
                s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * dt);
                if (s.weight == s.fadeTarget)
                {
                    s.fading = false;
                    if (s.stopAtFadeEnd) StopState(s);
                }
            }
            StartQueued();
        }

        void Wrap(AnimationState s)
        {
            float len = s.length;
            switch (s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode)
            {
                case WrapMode.Loop:
                    s.time = len > 0f ? s.time - Mathf.Floor(s.time / len) * len : 0f;
                    break;
                case WrapMode.PingPong:
                    if (s.time > len) { s.time = 2f * len - s.time; s.backward = !s.backward; }
                    if (s.time < 0f) { s.time = -s.time; s.backward = !s.backward; }
                    s.time = Mathf.Clamp(s.time, 0f, len);
                    break;
                case WrapMode.ClampForever:
                    s.time = Mathf.Clamp(s.time, 0f, len);
                    break;
                default:
                    if (s.time > len || s.time < 0f) StopState(s);
                    break;
            }
        }
    }
}
