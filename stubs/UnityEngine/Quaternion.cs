// Stand-in for Unity's Quaternion (engine is not rebuilt): rotations with Unity's ZXY Euler order.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Quaternion : IEquatable<Quaternion>
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2f * (y * z - w * x);
            bool locked = MathF.Abs(m12) >= 0.99999f;
            float ex = locked ? MathF.CopySign(MathF.PI / 2f, -m12) : MathF.Asin(-m12);
            float ey = locked ? MathF.Atan2(2f * (w * y - x * z), 1f - 2f * (y * y + z * z)) : MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
            float ez = locked ? 0f : MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
            return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
        }
    }

    static float Wrap(float rad)
    {
        float a = (rad * Mathf.Rad2Deg % 360f + 360f) % 360f;
        return a >= 359.9999f ? 0f : a;
    }

    public static Quaternion Euler(float ex, float ey, float ez)
    {
        float r = Mathf.Deg2Rad * 0.5f;
        return new Quaternion(0, MathF.Sin(ey * r), 0, MathF.Cos(ey * r)) * new Quaternion(MathF.Sin(ex * r), 0, 0, MathF.Cos(ex * r)) * new Quaternion(0, 0, MathF.Sin(ez * r), MathF.Cos(ez * r));
    }

    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized * MathF.Sin(angle * Mathf.Deg2Rad * 0.5f);
        return new Quaternion(n.x, n.y, n.z, MathF.Cos(angle * Mathf.Deg2Rad * 0.5f));
    }

    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        Vector3 f = forward.normalized, r = Vector3.Cross(up, f);
        // Unity also returns identity for a zero forward vector, but it logs a message; this stub
        // returns identity silently.
        if (f == Vector3.zero)
        {
            return identity;
        }
        r = (r.sqrMagnitude < 1e-12f ? Vector3.Cross(MathF.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f) : r).normalized;
        Vector3 u = Vector3.Cross(f, r);
        float Part(float a, float b, float c) => MathF.Sqrt(MathF.Max(0f, 1f + a + b + c)) / 2f;
        return new Quaternion(MathF.CopySign(Part(r.x, -u.y, -f.z), u.z - f.y), MathF.CopySign(Part(-r.x, u.y, -f.z), f.x - r.z), MathF.CopySign(Part(-r.x, -u.y, f.z), r.y - u.x), Part(r.x, u.y, f.z)).Normalized();
    }

    public static Quaternion FromToRotation(Vector3 from, Vector3 to)
    {
        Vector3 a = from.normalized, b = to.normalized, c = Vector3.Cross(a, b);
        float d = Vector3.Dot(a, b);
        if (d < -0.999999f)
        {
            return AngleAxis(180f, MathF.Abs(a.x) < 0.9f ? Vector3.Cross(Vector3.right, a) : Vector3.Cross(Vector3.up, a));
        }
        return new Quaternion(c.x, c.y, c.z, 1f + d).Normalized();
    }

    Quaternion Normalized()
    {
        float m = MathF.Sqrt(Dot(this, this));
        return m < 1e-12f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
    }

    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion Inverse(Quaternion q)
    {
        float n = Dot(q, q);
        return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float d = Dot(a, b), s = d < 0f ? -1f : 1f;
        float th = MathF.Acos(MathF.Min(d * s, 1f)), sn = MathF.Sin(th);
        float wa = sn < 1e-4f ? 1f - t : MathF.Sin((1f - t) * th) / sn, wb = s * (sn < 1e-4f ? t : MathF.Sin(t * th) / sn);
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).Normalized();
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
    public override bool Equals(object o) => o is Quaternion q && Equals(q);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => ToString("F1");

    public string ToString(string format) => string.Format(CultureInfo.InvariantCulture, "({0:" + format + "}, {1:" + format + "}, {2:" + format + "}, {3:" + format + "})", x, y, z, w);
}
