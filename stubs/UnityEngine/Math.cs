// Stand-in of Unity's engine: vectors, rotations, Mathf, Random, Time, Rect and AnimationCurve.
using System;
using System.Diagnostics;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public Quaternion normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                return length == 0 ? identity : new Quaternion(x / length, y / length, z / length, w / length);
            }
        }

        // Degrees in [0, 360), read back in Unity's Z-X-Y order.
        public Vector3 eulerAngles
        {
            get
            {
                double sinX = -2 * (y * z - w * x);
                if (Math.Abs(sinX) < 0.99999)
                {
                    return Degrees(Math.Asin(sinX), Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
                }
                return Degrees(Math.Sign(sinX) * Math.PI / 2, Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)), 0);
            }
        }

        // Rotates by z around Z, then by x around X, then by y around Y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) => Multiply(Multiply(Axis(0, y, 0), Axis(x, 0, 0)), Axis(0, 0, z));

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t).normalized;
        }

        static Quaternion Axis(float x, float y, float z)
        {
            double half = (x + y + z) * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(x != 0 ? s : 0, y != 0 ? s : 0, z != 0 ? s : 0, (float)Math.Cos(half));
        }

        static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        static Vector3 Degrees(double x, double y, double z) => new Vector3(Wrap(x), Wrap(y), Wrap(z));

        static float Wrap(double radians)
        {
            float degrees = (float)(radians * 180 / Math.PI % 360);
            if (degrees < 0)
            {
                degrees += 360;
            }
            return degrees >= 360 ? 0 : degrees;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Max(float a, float b) => a > b ? a : b;

        public static float Max(params float[] values)
        {
            float max = values.Length > 0 ? values[0] : 0;
            foreach (float value in values)
            {
                max = Max(max, value);
            }
            return max;
        }

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The upper bound is excluded.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        // Both bounds are included.
        public static float Range(float min, float max) => min + (max - min) * (random.Next((1 << 24) + 1) / (float)(1 << 24));

        internal static void Reseed() => random = new System.Random();
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Nothing here advances deltaTime or time; they hold whatever the host assigns, unlike
        /// Unity, which updates both every frame.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        // The host runs game time faster than the wall clock, so real time counts both.
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds + time;

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            clock.Restart();
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Interpolates linearly between keys (Unity's tangents are left out), clamped at the ends.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
