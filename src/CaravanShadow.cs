using UnityEngine;

public class CaravanShadow : MonoBehaviour
{
    public Vector3 shadowPositionOffset;

    public float groundY = 0.07f;
    public float shadowFadeOutHeight = 30.0f;
    public float shadowScalingFactor = 1.0f;
	public float shadowMaxAlpha = 0.6f;
    public float shadowRotationOffset = 90.0f;

    public Vector2 shadowScaleRange = new Vector2(1, 10);
	public Vector2 shadowSize = new Vector2(1.0f,1.0f);

    private FastDecalsRenderer _fastDecalsRenderer;

    #region Unity methods

    void Start()
    {
        _fastDecalsRenderer = Camera.main.GetComponent<FastDecalsRenderer>();
        DropShadow();
    }

    void LateUpdate()
    {
        DropShadow();
    }

    #endregion Unity methods

    private void DropShadow()
    {
        if (_fastDecalsRenderer)
        {
            // reset alpha
            Color32 c = Color.white;

            // as the car flies away from the ground, the alpha decreases with the height up to this factor
            float relativeHeight = Mathf.Clamp01((groundY + transform.position.y) / shadowFadeOutHeight);

            // and scales up to this factor
            Vector2 scale = shadowSize * shadowScaleRange.x;

            // scale shadow
            scale += (scale * shadowScalingFactor * relativeHeight);

            float alpha = (1.0f - relativeHeight) * shadowMaxAlpha;
            c.a = (byte)(alpha * 255.0f);

            // shadow is angled according to the car's rotation and with some additional fixed angle because of the decals direction
            Quaternion rot = Quaternion.Euler(270.0f, (transform.localRotation.eulerAngles.y + shadowRotationOffset), 0.0f);

            //draw the actual decal
            Vector3 pos = new Vector3(transform.position.x, groundY, transform.position.z) + shadowPositionOffset;
            _fastDecalsRenderer.DrawDecal(pos, scale, 0, c, rot);
        }
    }
}
