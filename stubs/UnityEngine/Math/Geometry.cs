// Stands in for the engine's Rect, Bounds (axis-aligned box) and Plane structs.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        Vector3 _center, _extents;
        public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }
        public Vector3 center { get => _center; set => _center = value; }
        public Vector3 extents => _extents;
        public Vector3 size { get => _extents * 2f; set => _extents = value * 0.5f; }
    }

    // the points p with Dot(normal, p) + distance == 0; normal is unit length
    public struct Plane
    {
        Vector3 _normal;
        float _distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { _normal = inNormal.normalized; _distance = -Vector3.Dot(_normal, inPoint); }
        public Vector3 normal => _normal;
        public float distance { get => _distance; set => _distance = value; }
        public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) => this = new Plane(inNormal, inPoint);
        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(_normal, point) + _distance;
    }
}
