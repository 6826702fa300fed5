// Stand-in for Unity's maths types (Vector3, Quaternion, Mathf, Random, Color, LayerMask, Ray),
// in Unity's left-handed, Y-up axis conventions; rotations are worked in double precision.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined, and with the value 0; Unity's Space also has World, with World as 0
    /// and Self as 1.
    /// </summary>
    public enum Space { Self }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        /// <summary>
        /// Any index other than 0 or 1 reads and writes z, where Unity throws
        /// IndexOutOfRangeException outside 0–2.
        /// </summary>
        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

        public Vector3 normalized
        {
            get
            {
                double m = Math.Sqrt((double)x * x + (double)y * y + (double)z * z);
                return m > 1e-5 ? new Vector3((float)(x / m), (float)(y / m), (float)(z / m)) : zero;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // Unity's equality: closer than 1e-5.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            if (t >= 1) return b;
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        // Kept in double precision, so whole-degree angles come back whole.
        internal double qx, qy, qz, qw;

        internal Quaternion(double x, double y, double z, double w) { qx = x; qy = y; qz = z; qw = w; }

        public static Quaternion identity => new Quaternion(0d, 0d, 0d, 1d);

        static Quaternion Axis(double ax, double ay, double az, double degrees)
        {
            double h = degrees * Math.PI / 360.0;
            double s = Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, Math.Cos(h));
        }

        /// <summary>Unity's order: around z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        static double Wrap(double degrees)
        {
            degrees %= 360.0;
            if (degrees < 0) degrees += 360.0;
            if (degrees >= 360.0 - 1e-9) degrees = 0;
            return degrees;
        }

        /// <summary>Angles in 0–360, as Unity reports them.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double r2d = 180.0 / Math.PI;
                double sx = 2 * (qw * qx - qy * qz);
                double ex, ey, ez;
                if (Math.Abs(sx) >= 1 - 1e-12)
                {
                    ex = Math.Sign(sx) * 90.0;
                    ey = Math.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz)) * r2d;
                    ez = 0;
                }
                else
                {
                    ex = Math.Asin(sx) * r2d;
                    ey = Math.Atan2(2 * (qw * qy + qx * qz), 1 - 2 * (qx * qx + qy * qy)) * r2d;
                    ez = Math.Atan2(2 * (qw * qz + qx * qy), 1 - 2 * (qx * qx + qz * qz)) * r2d;
                }
                return new Vector3((float)Wrap(ex), (float)Wrap(ey), (float)Wrap(ez));
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.qw * b.qx + a.qx * b.qw + a.qy * b.qz - a.qz * b.qy,
            a.qw * b.qy + a.qy * b.qw + a.qz * b.qx - a.qx * b.qz,
            a.qw * b.qz + a.qz * b.qw + a.qx * b.qy - a.qy * b.qx,
            a.qw * b.qw - a.qx * b.qx - a.qy * b.qy - a.qz * b.qz);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double x2 = q.qx * 2, y2 = q.qy * 2, z2 = q.qz * 2;
            double xx = q.qx * x2, yy = q.qy * y2, zz = q.qz * z2, xy = q.qx * y2, xz = q.qx * z2, yz = q.qy * z2;
            double wx = q.qw * x2, wy = q.qw * y2, wz = q.qw * z2;
            return new Vector3(
                (float)((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z),
                (float)((xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z),
                (float)((xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z));
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1 - 1e-6;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        /// <summary>
        /// Equals here uses the tolerant ==, while Unity's Equals compares the four components
        /// exactly.
        /// </summary>
        public override bool Equals(object o) => o is Quaternion q && this == q;
        public override int GetHashCode() => HashCode.Combine(qx, qy, qz, qw);

        static double Dot(Quaternion a, Quaternion b) => a.qx * b.qx + a.qy * b.qy + a.qz * b.qz + a.qw * b.qw;

        Quaternion Normalized()
        {
            double m = Math.Sqrt(Dot(this, this));
            return m < 1e-12 ? identity : new Quaternion(qx / m, qy / m, qz / m, qw / m);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.qx, -q.qy, -q.qz, q.qw);

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward vector gives identity without a message; Unity also returns identity
            // but logs that the viewing vector is zero.
            if (f == Vector3.zero) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r == Vector3.zero) r = Vector3.Cross(Vector3.forward, f).normalized;
            if (r == Vector3.zero) r = Vector3.right;
            Vector3 u = Vector3.Cross(f, r);
            // Rotation matrix with columns r, u, f.
            double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            double tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0)
            {
                double s = Math.Sqrt(tr + 1) * 2;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25 * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                q = new Quaternion(0.25 * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                q = new Quaternion((m01 + m10) / s, 0.25 * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25 * s, (m10 - m01) / s);
            }
            return q.Normalized();
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (t >= 1) return b;
            if (t <= 0) return a;
            double d = Dot(a, b);
            if (d < 0) { b = new Quaternion(-b.qx, -b.qy, -b.qz, -b.qw); d = -d; }
            if (d > 1 - 1e-9) return Lerp(a, b, t);
            double angle = Math.Acos(Math.Min(d, 1.0));
            double s = Math.Sin(angle), wa = Math.Sin((1 - t) * angle) / s, wb = Math.Sin(t * angle) / s;
            return new Quaternion(a.qx * wa + b.qx * wb, a.qy * wa + b.qy * wb, a.qz * wa + b.qz * wb, a.qw * wa + b.qw * wb).Normalized();
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (t >= 1) return b;
            if (Dot(a, b) < 0) b = new Quaternion(-b.qx, -b.qy, -b.qz, -b.qw);
            return new Quaternion(a.qx + (b.qx - a.qx) * t, a.qy + (b.qy - a.qy) * t, a.qz + (b.qz - a.qz) * t, a.qw + (b.qw - a.qw) * t).Normalized();
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float v) => Math.Abs(v);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// A seed gives System.Random's sequence, not the one Unity would give for the same seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>The top is left out, as in Unity.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max can only come from rounding to float, while Unity's
        /// float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        /// <summary>
        /// This comes from the collider alone; Unity's RaycastHit.transform gives the attached
        /// rigidbody's transform when there is one, and Unity also reports the point, normal and
        /// distance, which are not kept here.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }
}
