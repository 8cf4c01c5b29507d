/*
 * Places a UI element over a world target's screen position. When the target is off screen, the
 * element is held at the nearest screen edge.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class OffscreenBorderFollow : MonoBehaviour
{
    #region Inspector

    [SerializeField]
    private Transform _targetTransform;

    [SerializeField]
    private Camera _camera;

    #endregion

    private Canvas _canvas;

    private void Start()
    {
        _canvas = GetComponentInParent<Canvas>();
    }

    private void LateUpdate()
    {
        var pos = _camera.WorldToViewportPoint(_targetTransform.position);

        // Clamping viewport coordinates to 0–1 keeps the element inside the screen borders.
        pos.x = Mathf.Clamp01(pos.x);
        pos.y = Mathf.Clamp01(pos.y);

        // Depth is set to the canvas plane distance so the point lands on the canvas plane seen by
        // its camera.
        pos.z = _canvas.planeDistance;

        transform.position = _canvas.worldCamera.ViewportToWorldPoint(pos);
    }
}
