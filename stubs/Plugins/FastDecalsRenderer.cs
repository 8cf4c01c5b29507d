// Stands in for the decals plug-in's renderer (FastDecalsRenderer): keeps the decals drawn in the current frame.
using System.Collections.Generic;
using UnityEngine;

public class FastDecalsRenderer : MonoBehaviour
{
    public struct Decal
    {
        public Vector3 position;
        public Vector2 size;
        public int spriteIndex;
        public Color32 color;
        public Quaternion rotation;
    }

    // Cleared in Update; the shadows draw theirs in LateUpdate.
    public List<Decal> Decals { get; } = new List<Decal>();

    private void Update()
    {
        Decals.Clear();
    }

    public void DrawDecal(Vector3 position, Vector2 size, int spriteIndex, Color32 color, Quaternion rotation)
    {
        Decals.Add(new Decal { position = position, size = size, spriteIndex = spriteIndex, color = color, rotation = rotation });
    }
}
