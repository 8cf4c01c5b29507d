/*
 * Every frame, in edit mode too, keeps a camera's viewport the set width and horizontally centered
 * under a UI element, falling back to Camera.main.
 */
using UnityEngine;
using UnityEngine.Assertions;

[ExecuteInEditMode]
public class CameraViewportMatchUI : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private RectTransform _uiElementToMatch;

    [Range(0,1)]
    [SerializeField]
    private float _viewPortWidth = 1;

    private void Update()
    {
        MatchUI();
    }

    private void MatchUI()
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }

        if (_uiElementToMatch != null && _camera != null)
        {
            var cameraRect = _camera.rect;
            cameraRect.width = _viewPortWidth;
            var uiPos = _uiElementToMatch.position;
            // Treats position.x as pixels, converts it to a 0–1 fraction and subtracts half the
            // width; e.g. an element at 960 on a 1920-wide screen with width 0.5 gives x = 0.25.
            cameraRect.x = (uiPos.x / Screen.width) - (_viewPortWidth / 2);

            _camera.rect = cameraRect;
        }
    }

}
