/*
 * Places the object once at the camera controller's extreme screen border, keeping only the axes
 * the mask selects (x by default), then disables itself.
 */
using UnityEngine;

public class PositionAtCameraExtreme : MonoBehaviour
{
    [SerializeField]
    private CameraController _cameraController;
    [SerializeField]
    private Vector3 _mask = Vector3.right;

    private void Start ()
    {
        transform.localPosition = Vector3.Scale(_cameraController.ExtremeScreenBorder, _mask);
        enabled = false;
    }
}
