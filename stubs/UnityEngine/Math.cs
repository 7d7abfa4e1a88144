// A plain stand-in for Unity's math types, not the engine: only the members that src/ and the
// example call. Vector and quaternion math is handed on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal SN.Vector3 N => new SN.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => N.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.N / d);
        public static float Distance(Vector3 a, Vector3 b) => SN.Vector3.Distance(a.N, b.N);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(SN.Vector3.Lerp(a.N, b.N, Mathf.Clamp01(t)));
        /// <summary>
        /// A zero vector makes the angle 90 here; Unity returns 0 for it.
        /// </summary>
        public static float Angle(Vector3 a, Vector3 b) =>
            MathF.Acos(Mathf.Clamp(SN.Vector3.Dot(a.normalized.N, b.normalized.N), -1f, 1f)) * Mathf.Rad2Deg;
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0, 0);
    }

    public struct Quaternion
    {
        internal SN.Quaternion q;
        Quaternion(SN.Quaternion q) { this.q = q; }
        public static Quaternion identity => new Quaternion(SN.Quaternion.Identity);

        // Unity's order: z degrees about z, then x about x, then y about y.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(SN.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Mathf.Deg2Rad));
        public static Quaternion Inverse(Quaternion r) => new Quaternion(SN.Quaternion.Inverse(r.q));
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-MathF.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(SN.Quaternion.Normalize(a.q * b.q));
        public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(SN.Vector3.Transform(v.N, r.q));

        // Angles in 0..360, read back from the rotated axes for the Euler order above.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
                bool straightUpOrDown = MathF.Abs(f.y) > 0.9999f;
                float x = MathF.Asin(Mathf.Clamp(-f.y, -1f, 1f));
                float y = straightUpOrDown ? MathF.Atan2(-r.z, r.x) : MathF.Atan2(f.x, f.z);
                float z = straightUpOrDown ? 0 : MathF.Atan2(r.y, u.y);
                return new Vector3(Wrap(x), Wrap(y), Wrap(z));
            }
        }
        static float Wrap(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360f;
            if (d <= 0) d += 360f;
            return d >= 359.999f ? 0f : d;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public Vector3 ClosestPoint(Vector3 p) => new Vector3(SN.Vector3.Clamp(p.N, min.N, max.N));
        /// <summary>
        /// The comparisons are strict, so boxes that only touch at a face do not intersect here.
        /// Unity's Bounds.Intersects counts touching boxes as intersecting.
        /// </summary>
        internal bool Intersects(Bounds o) => min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity, Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sqrt(float v) => MathF.Sqrt(v);
        public static float Sin(float v) => MathF.Sin(v);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>
        /// The result never reaches max here, whereas Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * MathF.PI), radius = MathF.Sqrt(Range(0f, 1f));
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }
    }
}
