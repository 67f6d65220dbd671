// Stand-in for the Unity engine's math value types (UnityEngine.Vector2, Vector3, Quaternion, Rect, Color, Mathf, Random).
// Not the engine: just enough for the game's scripts to run here.
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

        internal Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && x == ((Vector3)other).x && y == ((Vector3)other).y && z == ((Vector3)other).z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: a rotation of z degrees about the z axis, then x about x, then y about y.
        public static Quaternion Euler(float x, float y, float z)
        {
            double d = System.Math.PI / 360.0;
            double cx = System.Math.Cos(x * d), sx = System.Math.Sin(x * d);
            double cy = System.Math.Cos(y * d), sy = System.Math.Sin(y * d);
            double cz = System.Math.Cos(z * d), sz = System.Math.Sin(z * d);
            Quaternion qx = new Quaternion((float)sx, 0f, 0f, (float)cx);
            Quaternion qy = new Quaternion(0f, (float)sy, 0f, (float)cy);
            Quaternion qz = new Quaternion(0f, 0f, (float)sz, (float)cz);
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                double m02 = 2.0 * (x * z + w * y), m12 = 2.0 * (y * z - w * x), m22 = 1.0 - 2.0 * (x * x + y * y);
                double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
                double m00 = 1.0 - 2.0 * (y * y + z * z), m20 = 2.0 * (x * z - w * y);
                double ex, ey, ez;
                if (m12 < 0.999999 && m12 > -0.999999)
                {
                    ex = System.Math.Asin(-m12);
                    ey = System.Math.Atan2(m02, m22);
                    ez = System.Math.Atan2(m10, m11);
                }
                else
                {
                    ex = m12 < 0 ? System.Math.PI / 2 : -System.Math.PI / 2;
                    ey = System.Math.Atan2(-m20, m00);
                    ez = 0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(double radians)
        {
            double deg = radians * 180.0 / System.Math.PI;
            deg %= 360.0;
            if (deg < 0) deg += 360.0;
            if (deg >= 359.9999 || System.Math.Abs(deg) < 1e-9) deg = 0;
            return (float)deg;
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        // Rotation whose forward axis points along `forward` and whose up axis leans to `up`.
        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized;
            // A zero forward gives identity silently here; Unity also returns identity but logs
            // that the look rotation viewing vector is zero.
            if (f == Vector3.zero) return identity;
            Vector3 r = Vector3.Cross(up, f);
            if (r.magnitude < 1e-5f) r = Vector3.Cross(Vector3.forward, f);
            if (r.magnitude < 1e-5f) r = Vector3.Cross(Vector3.right, f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            // Columns of the rotation matrix are r, u, f.
            double m00 = r.x, m01 = u.x, m02 = f.x;
            double m10 = r.y, m11 = u.y, m12 = f.y;
            double m20 = r.z, m21 = u.z, m22 = f.z;
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0)
            {
                double s = System.Math.Sqrt(trace + 1.0) * 2;
                qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = System.Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
                qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = System.Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
                qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
            }
            else
            {
                double s = System.Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
                qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
            }
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(q x v) + 2 q x (q x v), with q the vector part.
            Vector3 qv = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(qv, v) * 2f;
            return v + t * q.w + Vector3.Cross(qv, t);
        }
    }

    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        /// <summary>
        /// Height has no setter here, so it changes only by building a new Rect, unlike Unity's
        /// Rect, where it is writable.
        /// </summary>
        public float height { get; }

        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        // True when the point lies inside (edges included on the low side, as Unity does).
        internal bool ContainsPoint(Vector2 p)
        {
            float x0 = System.Math.Min(x, x + width), x1 = System.Math.Max(x, x + width);
            float y0 = System.Math.Min(y, y + height), y1 = System.Math.Max(y, y + height);
            return p.x >= x0 && p.x < x1 && p.y >= y0 && p.y < y1;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return System.Math.Abs(f); }
        public static int Abs(int value) { return System.Math.Abs(value); }
        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
        // Halves round to the even neighbour, like Unity's.
        public static int RoundToInt(float f) { return (int)System.Math.Round(f); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }

        // Natural logarithm.
        public static float Log(float f) { return (float)System.Math.Log(f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        // Critically damped spring towards target (the smoothing Unity uses), over Time.deltaTime.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return current;
            smoothTime = System.Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float change = current - target;
            float temp = (currentVelocity + omega * change) * dt;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            if ((target - current > 0f) == (result > target))
            {
                result = target;
                currentVelocity = 0f;
            }
            return result;
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Upper bound excluded.
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        // Both bounds included.
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        public static float value { get { return (float)generator.NextDouble(); } }
    }
}
