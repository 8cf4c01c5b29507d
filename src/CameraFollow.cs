/*
 * Eases the camera toward target plus an offset with SmoothDamp, in LateUpdate or FixedUpdate as
 * updateInFixedUpdate chooses. SetTarget fixes the offset and snaps straight into place.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	[SerializeField]
	private Transform target;

	[SerializeField]
	private bool autoSetOffset = true;

	[SerializeField]
	private float followDamp = 0.1f;
	[SerializeField]
	private Vector3 offset;

	[SerializeField]
	private bool updateInFixedUpdate;
	private Vector3 _velocity;
	private Vector3 _offset;

	void Start() {
		SetTarget(target);
	}

	void LateUpdate() {
		if(updateInFixedUpdate) {
			return;
		}
		DoFollowMovement();
	}
	void FixedUpdate() {
		if(!updateInFixedUpdate) {
			return;
		}
		DoFollowMovement();
	}

	void DoFollowMovement() {
		transform.position = Vector3.SmoothDamp(transform.position, target.position + _offset, ref _velocity, followDamp, 100f, Time.deltaTime);
	}

	public void SetTarget(Transform targetTransform) {
		target = targetTransform;
		if(autoSetOffset) {
			// With autoSetOffset, the current camera-to-target gap is kept and offset is added on
			// top. For example, a camera at (0,5,-10) with the target at the origin and a zero
			// offset gives _offset (0,5,-10).
			_offset = transform.position - target.position + offset;
		}
		else {
			_offset = offset;
		}

		transform.position = target.position + _offset;
	}
}
