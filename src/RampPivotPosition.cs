/*
 * Keeps the object at a fixed horizontal distance from the ramp pivot, raised or lowered to follow
 * the ramp's z tilt.
 */
using UnityEngine;

public class RampPivotPosition : MonoBehaviour
{
	[SerializeField]
	private Transform _rampPivot;

	[SerializeField]
	private Vector3 _offset;

    [SerializeField]
    private float _horizontalDistance;

    private Vector3 _pos;

	private void Start ()
	{
	    // The pivot position is captured once; later pivot movement isn't followed, only its
	    // rotation.
	    _pos = _rampPivot.position;
	    UpdatePosition(0);
	}

	private void LateUpdate()
    {
        // Gives the height along the ramp line; at 30° and a distance of 10 this is about 5.77.
        var height = Mathf.Tan(_rampPivot.localEulerAngles.z * Mathf.Deg2Rad) * _horizontalDistance;
        UpdatePosition(height);
    }

	private void UpdatePosition(float height)
	{
		transform.position = _pos + _offset + new Vector3(_horizontalDistance, height, 0);
	}
}
