// Stands in for the engine's Camera (perspective projection only, nothing is drawn), GeometryUtility and RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Enabled cameras on active objects, in the order they were enabled.
        internal static readonly List<Camera> s_enabled = new List<Camera>();

        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private float m_Aspect = -1f;

        public static Camera main
        {
            get
            {
                // If no enabled camera has the MainCamera tag, this stub falls back to the first
                // camera enabled, whereas Unity returns null in that case.
                foreach (var c in s_enabled) if (c.CompareTag("MainCamera")) return c;
                return s_enabled.Count > 0 ? s_enabled[0] : null;
            }
        }

        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        // Width over height of the camera's part of the screen, unless set.
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : Screen.width * m_Rect.width / (Screen.height * m_Rect.height); }
            set { m_Aspect = value; }
        }

        private void OnEnable() { s_enabled.Add(this); }
        private void OnDisable() { s_enabled.Remove(this); }

        // Half the view's height at distance 1 along forward.
        internal float TanHalfFov { get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // Viewport (0,0) is bottom-left, (1,1) top-right; z is the distance along the camera's forward axis.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = TanHalfFov * position.z;
            var local = new Vector3((2f * position.x - 1f) * h * aspect, (2f * position.y - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = TanHalfFov * local.z;
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3((position.x / Screen.width - m_Rect.x) / m_Rect.width,
                (position.y / Screen.height - m_Rect.y) / m_Rect.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3((m_Rect.x + v.x * m_Rect.width) * Screen.width, (m_Rect.y + v.y * m_Rect.height) * Screen.height, v.z);
        }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var rot = camera.transform.rotation;
            var pos = camera.transform.position;
            var fwd = rot * Vector3.forward;
            float v = camera.TanHalfFov, h = v * camera.aspect;
            return new[]
            {
                new Plane(rot * new Vector3(1f, 0f, h), pos),
                new Plane(rot * new Vector3(-1f, 0f, h), pos),
                new Plane(rot * new Vector3(0f, 1f, v), pos),
                new Plane(rot * new Vector3(0f, -1f, v), pos),
                new Plane(fwd, pos + fwd * camera.nearClipPlane),
                new Plane(-fwd, pos + fwd * camera.farClipPlane),
            };
        }

        // True unless the box lies wholly on the outer side of some plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var c = bounds.center;
            var e = bounds.extents;
            foreach (var p in planes)
            {
                var n = p.normal;
                if (p.GetDistanceToPoint(c) + Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z < 0f) return false;
            }
            return true;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}
