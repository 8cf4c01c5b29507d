/*
 * A serializable snapshot of a transform's local position, scale and rotation, read from one
 * transform and applied to the same or another one. All values are in the parent's space, not
 * world space.
 */
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public struct LocRotScale
{

    public Vector3 Position;
    public Vector3 Scale;
    public Quaternion Rotation;

	public void GetFromTransform(Transform transform)
	{
		Position = transform.localPosition;
		Scale = transform.localScale;
		Rotation = transform.localRotation;
	}

	public void ApplyToTransform(Transform transform)
	{
		transform.localPosition = Position;
		transform.localScale = Scale;
		transform.localRotation = Rotation;
	}
}
