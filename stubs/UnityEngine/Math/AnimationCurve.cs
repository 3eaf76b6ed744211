// Stand-in for UnityEngine's AnimationCurve and Keyframe (see README): a curve through keys, evaluated by cubic
// Hermite interpolation through the keys' tangents; held at the first/last key's value outside the keys' times.
namespace UnityEngine
{
    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent;

        /// <summary>A key with flat tangents (0).</summary>
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        /// <summary>Slope (value per unit time) of the curve arriving at this key.</summary>
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        /// <summary>Slope (value per unit time) of the curve leaving this key.</summary>
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }

    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        /// <summary>The keys, sorted by time (a stable sort: keys at equal times keep their order).</summary>
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set
            {
                var list = new System.Collections.Generic.List<Keyframe>(value ?? new Keyframe[0]);
                // insertion sort keeps equal times in order
                for (int i = 1; i < list.Count; i++)
                    for (int j = i; j > 0 && list[j - 1].time > list[j].time; j--)
                        (list[j - 1], list[j]) = (list[j], list[j - 1]);
                m_Keys = list.ToArray();
            }
        }

        /// <summary>The curve's value at time; 0 for a curve with no keys.</summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 0;
            while (!(time >= m_Keys[i].time && time < m_Keys[i + 1].time)) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            float m0 = k0.outTangent, m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value; // stepped segment
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }
    }
}
