// Stands in for the engine's rendering components and settings: Renderer, MeshRenderer, TrailRenderer, Material, Shader, Light, RenderSettings, Gizmos, Graphics (state only, nothing is drawn).
namespace UnityEngine
{
    // A Behaviour here (a Component with its own enabled flag in the engine) so that the loop ticks it.
    public class Renderer : Behaviour
    {
        [SerializeField] private Bounds m_LocalBounds;
        [SerializeField] private Material m_Material;
        private bool m_Visible;

        public Material material { get { return m_Material; } set { m_Material = value; } }

        // World-space box; kept relative to the transform (as a mesh's box is) so it moves with the object.
        public Bounds bounds
        {
            get
            {
                var c = m_LocalBounds.center;
                var e = m_LocalBounds.extents;
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * -float.MaxValue;
                for (int i = 0; i < 8; i++)
                {
                    var p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
            set
            {
                var c = transform.InverseTransformPoint(value.center);
                var s = transform.InverseTransformPoint(value.center + value.size) - c;
                m_LocalBounds = new Bounds(c, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        // Visible while inside some enabled camera's frustum; a change is told to the object's scripts.
        private void LateUpdate()
        {
            bool visible = false;
            foreach (var cam in Camera.s_enabled)
                visible |= GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), bounds);
            SetVisible(visible);
        }

        private void OnDisable() { SetVisible(false); }

        private void SetVisible(bool visible)
        {
            if (visible == m_Visible) return;
            m_Visible = visible;
            gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5f;

        public float time { get { return m_Time; } set { m_Time = value; } }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { }

        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private Color m_Color = Color.white;

        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
