// Stands in for the decals plug-in's renderer (FastDecalsRenderer): nothing is drawn.
using UnityEngine;

public class FastDecalsRenderer : MonoBehaviour
{
    public void DrawDecal(Vector3 position, Vector2 size, int spriteIndex, Color32 color, Quaternion rotation)
    {
    }
}
