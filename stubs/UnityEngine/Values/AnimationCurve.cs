// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe: a curve of keys evaluated by
// cubic Hermite interpolation between neighbouring keys, clamped before the first and after the last key.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            tangentMode = 0;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys.AddRange(keys);
            m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent, m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value; // stepped key
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }

        // Inserts the key in time order; -1 when a key already stands at that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        // Replaces the key at index; keeps the old time when another key stands at the new one. Returns the key's new index.
        public int MoveKey(int index, Keyframe key)
        {
            Keyframe old = m_Keys[index];
            m_Keys.RemoveAt(index);
            for (int j = 0; j < m_Keys.Count; j++)
                if (m_Keys[j].time == key.time) { key.time = old.time; break; }
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            m_Keys.Insert(i, key);
            return i;
        }

        public void RemoveKey(int index) => m_Keys.RemoveAt(index);

        // Sets both tangents of the key to the mean slope towards its neighbours (weight 0), or moves them that far.
        public void SmoothTangents(int index, float weight)
        {
            Keyframe k = m_Keys[index];
            float slopeIn = 0f, slopeOut = 0f;
            int count = 0;
            if (index > 0)
            {
                Keyframe p = m_Keys[index - 1];
                if (k.time > p.time) { slopeIn = (k.value - p.value) / (k.time - p.time); count++; }
            }
            if (index < m_Keys.Count - 1)
            {
                Keyframe q = m_Keys[index + 1];
                if (q.time > k.time) { slopeOut = (q.value - k.value) / (q.time - k.time); count++; }
            }
            float mean = count == 0 ? 0f : (slopeIn + slopeOut) / count;
            k.inTangent = mean + (k.inTangent - mean) * weight;
            k.outTangent = mean + (k.outTangent - mean) * weight;
            m_Keys[index] = k;
        }

    }
}
