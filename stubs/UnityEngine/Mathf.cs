// Stand-in for Unity's UnityEngine.Mathf, Random (int Range excludes max), AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);

        public static int Abs(int i) => Math.Abs(i);

        // Rounds half to even, as Unity's.
        public static float Round(float f) => MathF.Round(f);

        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Min(float a, float b) => a < b ? a : b;

        public static float Max(float a, float b) => a > b ? a : b;

        public static float Sin(float f) => MathF.Sin(f);

        public static float Cos(float f) => MathF.Cos(f);

        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    /// <summary>
    /// Unseeded and without InitState, so unlike Unity's Random no sequence can be replayed from a
    /// seed.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        // Min inclusive, max exclusive (max when min >= max).
        public static int Range(int min, int max)
        {
            if (min >= max)
            {
                return min;
            }
            lock (Source)
            {
                return Source.Next(min, max);
            }
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            lock (Source)
            {
                return min + (float)Source.NextDouble() * (max - min);
            }
        }

        public static float value
        {
            get { return Range(0f, 1f); }
        }
    }

    /// <summary>
    /// Holds only time and value; Unity's Keyframe also carries tangents, which its AnimationCurve
    /// uses for smooth interpolation, so values between keys here match Unity's only where Unity's
    /// tangents make the segment straight.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear between its keys; a curve without keys returns t (the straight line 0..1).
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            keyList.AddRange(keys);
            keyList.Sort((p, q) => p.time.CompareTo(q.time));
        }

        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
        }

        public float Evaluate(float t)
        {
            if (keyList.Count == 0)
            {
                return t;
            }
            if (t <= keyList[0].time)
            {
                return keyList[0].value;
            }
            for (int i = 1; i < keyList.Count; i++)
            {
                Keyframe p = keyList[i - 1];
                Keyframe q = keyList[i];
                if (t <= q.time)
                {
                    float span = q.time - p.time;
                    return span <= 0f ? q.value : p.value + (q.value - p.value) * (t - p.time) / span;
                }
            }
            return keyList[keyList.Count - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
