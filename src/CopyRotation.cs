/*
 * Makes this object follow another transform's world rotation each frame, with a fixed Euler
 * offset applied in the source's local frame.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class CopyRotation : MonoBehaviour
{
    #region Inspector

    [SerializeField]
    private Vector3 _rotationOffset;

    [SerializeField]
    private Transform _sourceTransform;

    #endregion

    Quaternion rotationOffset;

    private void Awake()
    {
        // Converted once, so inspector edits during play have no effect.
        rotationOffset = Quaternion.Euler(_rotationOffset);
    }

    private void Update()
    {
        transform.rotation = _sourceTransform.rotation * rotationOffset;
    }
}
