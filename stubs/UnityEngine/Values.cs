// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Vector4, Quaternion, Color, Rect, Mathf, Random.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Vector equality is approximate and Euler angles follow the z, x, y order, as in Unity;
    /// Vector4, Rect, Mathf and Random carry only a few of Unity's members.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        // Unity compares vectors approximately
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            Vector2 d = a - b;
            return d.x * d.x + d.y * d.y < 9.99999944E-11f;
        }

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public float sqrMagnitude => x * x + y * y + z * z;

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1E-05f ? this / m : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        // Unity compares vectors approximately
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// Unlike Unity's Vector4, this one has no w component.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Unity's order: rotate about z, then x, then y
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0;
            double hy = y * Math.PI / 360.0;
            double hz = z * Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        // Angles in degrees, each in 0..360, undoing Euler
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * (y * z - w * x);
                double ax = Math.Asin(Math.Clamp(-m12, -1.0, 1.0));
                double ay;
                double az;
                if (Math.Abs(m12) < 0.999999)
                {
                    ay = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    az = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                else
                {
                    ay = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
                    az = 0.0;
                }
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI % 360.0;
            if (d < 0.0)
            {
                d += 360.0;
            }
            return d >= 360.0 ? 0f : (float)d;
        }

        // The shortest rotation turning one direction into the other. Opposite directions in the
        // xy plane turn 180 degrees about z (so 2D stays 2D); a zero vector gives identity.
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            if (fromDirection.sqrMagnitude < 1E-12f || toDirection.sqrMagnitude < 1E-12f)
            {
                return identity;
            }
            Vector3 a = fromDirection.normalized;
            Vector3 b = toDirection.normalized;
            float d = Vector3.Dot(a, b);
            if (d > 0.999999f)
            {
                return identity;
            }
            if (d < -0.999999f)
            {
                Vector3 axis = new Vector3(0f, 0f, 1f);
                if (Math.Abs(a.z) > 1E-06f || Math.Abs(b.z) > 1E-06f)
                {
                    axis = Vector3.Cross(a, Vector3.right);
                    if (axis.sqrMagnitude < 1E-06f)
                    {
                        axis = Vector3.Cross(a, Vector3.up);
                    }
                    axis = axis.normalized;
                }
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n < 1E-12f)
            {
                return q;
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        static Quaternion Normalize(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        // lhs * rhs turns by rhs first, then by lhs
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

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
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // max excluded
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
