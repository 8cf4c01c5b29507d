// Stands in for the engine's Quaternion (unit rotations; Euler angles in degrees, applied Z, then X, then Y).
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Mathf.Deg2Rad * 0.5, hy = y * Mathf.Deg2Rad * 0.5, hz = z * Mathf.Deg2Rad * 0.5;
            var qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            var qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            var qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // inverts Euler: the rotation matrix is Ry * Rx * Rz
        public Vector3 eulerAngles
        {
            get
            {
                double m02 = 2.0 * (x * z + w * y), m12 = 2.0 * (y * z - w * x), m22 = 1.0 - 2.0 * (x * x + y * y);
                double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
                double m00 = 1.0 - 2.0 * (y * y + z * z), m20 = 2.0 * (x * z - w * y);
                double cx = Math.Sqrt(m10 * m10 + m11 * m11), ex = Math.Atan2(-m12, cx), ey, ez;
                if (cx > 1e-6) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
                else { ey = Math.Atan2(-m20, m00); ez = 0.0; }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(double rad)
        {
            float d = (float)(rad * (180.0 / Math.PI)) % 360f;
            if (d < 0f) d += 360f;
            return d >= 360f ? 0f : d + 0f;
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r.sqrMagnitude == 0f) r = (Vector3.right - f * f.x).normalized;
            if (r.sqrMagnitude == 0f) r = (Vector3.forward - f * f.z).normalized;
            Vector3 u = Vector3.Cross(f, r);
            // rotation matrix with columns r, u, f
            float t = r.x + u.y + f.z;
            Quaternion q;
            if (t > 0f) { float s = (float)Math.Sqrt(t + 1f) * 2f; q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s); }
            else if (r.x > u.y && r.x > f.z) { float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f; q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
            else if (u.y > f.z) { float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f; q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
            else { float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f; q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s); }
            return q.Normalized();
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (cos < 0f) { cos = -cos; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            float wa = 1f - t, wb = t;
            if (cos < 0.9995f)
            {
                double th = Math.Acos(cos), s = Math.Sin(th);
                wa = (float)(Math.Sin(wa * th) / s);
                wb = (float)(Math.Sin(wb * th) / s);
            }
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w).Normalized();
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m > 1e-9f ? new Quaternion(x / m, y / m, z / m, w / m) : identity;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }
}
