using UnityEngine;

/// <summary>
/// This class simply paints a blob shadow onto the ground underneath the car
/// </summary>
public class CarShadow : MonoBehaviour
{
    public Transform translateTransform;
    public Transform rotateTransform;
    private MeshRenderer _meshForBounds;

    public Vector3 shadowPositionOffset;
    public Vector3 shadowRotationOffset;
    public float shadowScale;
    [SerializeField]
    private CarResourceLoader _carResourceLoader;

    public float groundY = 0.7f;
    public float shadowFadeOutHeight = 32.0f;
    public float shadowScalingFactor = 2.0f;
    public float shadowMaxAlpha = 0.6f;
    public bool fakeRoll = true;
    public bool fakePitch = true;

    public Vector2 shadowSize = new Vector2(1.0f, 1.0f);

    private FastDecalsRenderer _fastDecalsRenderer;

    #region Unity methods

    void Awake()
    {
        _fastDecalsRenderer = Camera.main.GetComponent<FastDecalsRenderer>();

        _carResourceLoader.CarLoaded += CarLoaderOnCarLoaded;
    }

    private void OnDestroy()
    {
        _carResourceLoader.CarLoaded -= CarLoaderOnCarLoaded;
    }

    void LateUpdate()
    {
        DropShadow();
    }

    #endregion Unity methods

    private void CarLoaderOnCarLoaded(Transform carTransform)
    {
        _meshForBounds = carTransform.GetComponentInChildren<MeshRenderer>();
        shadowScale = _meshForBounds.bounds.size.x * 1.5f;
        DropShadow();
    }

    /// <summary>
    /// Paints a shadow onto the ground using runtime decals
    /// </summary>
    private void DropShadow()
    {
        if (_fastDecalsRenderer)
        {
            // reset alpha
            Color32 c = Color.white;

            // as the car flies away from the ground, the alpha decreases with the height up to this factor
            float relativeHeight = Mathf.Clamp01((groundY + translateTransform.position.y) / shadowFadeOutHeight);

            // and scales up to this factor
            Vector2 scale = shadowSize * shadowScale;

            // scale shadow
            scale += (scale * shadowScalingFactor * relativeHeight);

            scale = Vector2.one * Mathf.Clamp(scale.x, 0.1f, shadowScale);

            float alpha = (1f - relativeHeight) * shadowMaxAlpha;
            c.a = (byte)(alpha * 255.0f);

            // shadow is angled according to the car's rotation and with some additional fixed angle because of the decals direction
            Quaternion rot = Quaternion.Euler(270.0f + shadowRotationOffset.x, (rotateTransform.localRotation.eulerAngles.y + shadowRotationOffset.y), (0.0f + shadowRotationOffset.z));

            // create fake roll illusion
            if (fakeRoll)
            {
                float z = Mathf.Abs(Mathf.DeltaAngle(rotateTransform.localEulerAngles.z, 0.0f));
                if (z > 90.0f)
                {
                    z = 180.0f - z;
                }

                float fader = 1.0f - (z / 90.0f);
                float scale_x_min = scale.x / 5.0f;
                scale.x = scale_x_min + ((scale.x - scale_x_min) * fader);
            }

            // create fake pitch illusion
            if (fakePitch)
            {
                float x = Mathf.Abs(Mathf.DeltaAngle(rotateTransform.localEulerAngles.x, 0.0f));
                if (x > 90.0f)
                {
                    x = 180.0f - x;
                }
                float fader = 1.0f - (x / 90.0f);
                float scale_y_min = scale.y / 4.0f;
                scale.y = scale_y_min + ((scale.y - scale_y_min) * fader);
            }

            //draw the actual decal
            Vector3 pos = new Vector3(translateTransform.position.x, groundY, translateTransform.position.z) + shadowPositionOffset;

            _fastDecalsRenderer.DrawDecal(pos, scale, 0, c, rot);
        }
    }
}
