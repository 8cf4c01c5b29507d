/*
 * Each LateUpdate clamps every axis of the world position, or the local one with _clampLocal, into
 * the box from _minPos to _maxPos.
 */
using UnityEngine;

public class ClampPosition : MonoBehaviour
{
	[SerializeField]
	private Vector3 _minPos;
	[SerializeField]
	private Vector3 _maxPos;
	[SerializeField]
	private bool _clampLocal;

	void LateUpdate()
	{
		var pos = _clampLocal ? transform.localPosition : transform.position;
		pos = pos.Clamp(_minPos, _maxPos);
		if(_clampLocal) {
			transform.localPosition = pos;
		}
		else {
			transform.position = pos;
		}
	}
}
