/*
 * Shakes the main camera with a Go tween built from the serialized settings, and when the camera
 * has a CameraController, restores its default rotation once the shake completes.
 */
using UnityEngine;

public class CameraShakeAction : BaseAction
{
    #region Fields
    [SerializeField]
    private GoUpdateType _updateType;

    [SerializeField] private float _duration = 0.5f;
    [SerializeField] private Vector3 _amplitude = Vector3.one;
    [SerializeField] private int _frameMod = 1;
    [SerializeField] private GoShakeType _shakeType = GoShakeType.Eulers;

    private Camera _camera;
    private CameraController _cameraController;
    private GoTweenConfig _config;

    #endregion

    #region Methods

    /// <summary>
    /// The tween config is built here, so changes to amplitude, shake type or frame step only take
    /// effect after the asset is enabled again.
    /// </summary>
    void OnEnable()
    {
        _config = new GoTweenConfig().shake(_amplitude, _shakeType, _frameMod, false);
        _config.setUpdateType(_updateType);
    }

    public override void PerformCheckedAction(GameObject sourceGameObject,
        GameObject targetGameObject)
    {
        // The camera and its controller are looked up on first use and cached on the asset.
        if(_camera == null)
        {
            _camera = Camera.main;
            _cameraController = _camera.GetComponent<CameraController>();
        }

        GoTween shakeTween = Go.to(_camera.transform, _duration, _config);

        if(_cameraController != null)
        {
            shakeTween.setOnCompleteHandler(t => { _camera.transform.localRotation = _cameraController.GetDefaultRotation(); });
        }
    }

    #endregion
}
