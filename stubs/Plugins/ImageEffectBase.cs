// Stands in for the image-effects package's base class (ImageEffectBase): the effect's shader and its material.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    private Material _material;

    protected Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(shader);
            }
            return _material;
        }
    }
}
