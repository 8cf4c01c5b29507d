/*
 * Relies on Unity's renderer visibility callbacks, which need a Renderer on this object; in the
 * editor, scene view cameras also count as seeing it.
 */
using UnityEngine;
using UnityEngine.Assertions;

// Activates the target object while this object is not visible to any camera,
// and deactivates it again once this object becomes visible.
public class OffscreenObjectEnabler : MonoBehaviour
{
    [SerializeField]
    private GameObject _targetGameObject;

    private void OnBecameInvisible()
    {
        _targetGameObject.SetActive(true);
    }

    private void OnBecameVisible()
    {
        _targetGameObject.SetActive(false);
    }
}
