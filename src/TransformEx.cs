/*
 * Extensions on Transform for resetting and reparenting, plus per-axis setters that read a copied
 * struct, change one component and write it back. Also holds hierarchy searches that walk children
 * depth first.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformEx {
	public static void ResetLocalTransform(this Transform transform) {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
	/// <summary>
	/// The local values are saved first because assigning parent keeps the world pose and rewrites
	/// the local values. Restoring them puts the child at the same offset under its new parent.
	/// </summary>
	public static void Reparent(this Transform transform, Transform parent) {
		var localPos = transform.localPosition;
		var localRot = transform.localRotation;
		var localScale = transform.localScale;
		transform.parent = parent;
		transform.localPosition = localPos;
		transform.localRotation = localRot;
		transform.localScale = localScale;
	}

	public static void SetPositionX(this Transform transform, float x) {
		// position comes back as a copy, so the changed vector must be written back for the move
		// to happen.
		var position = transform.position;
		position.x = x;
		transform.position = position;
	}
	public static void SetPositionY(this Transform transform, float y) {
		var position = transform.position;
		position.y = y;
		transform.position = position;
	}
	public static void SetPositionZ(this Transform transform, float z) {
		var position = transform.position;
		position.z = z;
		transform.position = position;
	}

	public static void SetLocalPositionX(this Transform transform, float x) {
		var position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}
	public static void SetLocalPositionY(this Transform transform, float y) {
		var position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
	public static void SetLocalPositionZ(this Transform transform, float z) {
		var position = transform.localPosition;
		position.z = z;
		transform.localPosition = position;
	}
	public static void SetLocalRotationX(this Transform transform, float x) {
		var rotation = transform.localEulerAngles;
		rotation.x = x;
		transform.localEulerAngles = rotation;
	}
	public static void SetLocalRotationY(this Transform transform, float y) {
		var rotation = transform.localEulerAngles;
		rotation.y = y;
		transform.localEulerAngles = rotation;
	}
	public static void SetLocalRotationZ(this Transform transform, float z) {
		var rotation = transform.localEulerAngles;
		rotation.z = z;
		transform.localEulerAngles = rotation;
	}

	public static void SetRotationX(this Transform transform, float x) {
		// Goes through eulerAngles, so the other two angles are read back as Unity normalizes them
		// into 0–360 before being written again.
		var rotation = transform.eulerAngles;
		rotation.x = x;
		transform.eulerAngles = rotation;
	}
	public static void SetRotationY(this Transform transform, float y) {
		var rotation = transform.eulerAngles;
		rotation.y = y;
		transform.eulerAngles = rotation;
	}
	public static void SetRotationZ(this Transform transform, float z) {
		var rotation = transform.eulerAngles;
		rotation.z = z;
		transform.eulerAngles = rotation;
	}

	public static void SetLocalScaleX(this Transform transform, float x) {
		var localScale = transform.localScale;
		localScale.x = x;
		transform.localScale = localScale;
	}
	public static void SetLocalScaleY(this Transform transform, float y) {
		var localScale = transform.localScale;
		localScale.y = y;
		transform.localScale = localScale;
	}
	public static void SetLocalScaleZ(this Transform transform, float z) {
		var localScale = transform.localScale;
		localScale.z = z;
		transform.localScale = localScale;
	}

	/// <summary>
	/// Tries a direct Find first, which also accepts a slash path, then searches each child in
	/// index order and returns the first match.
	/// </summary>
	public static Transform FindChildRecursive(this Transform transform, string name) {
		var result = transform.Find(name);
		if(result != null) {
			return result;
		}

		for(int i = 0; i < transform.childCount; ++i) {
			result = transform.GetChild(i).FindChildRecursive(name);
			if(result != null) {
				return result;
			}
		}

		return null;
	}

	/// <summary>
	/// Depth-first preorder that excludes the root: each child comes before its own descendants.
	/// For example, A with children B (holding C) and D gives B, C, D.
	/// </summary>
	public static List<Transform> GetAllChildrenRecursive(this Transform transform) {
		var result = new List<Transform>();

		for(int i = 0; i < transform.childCount; ++i) {
			var child = transform.GetChild(i);
			result.Add(child);
			result.AddRange(GetAllChildrenRecursive(child));
		}

		return result;
	}

	/// <summary>
	/// Collects names from the transform's parent upward, inserting each at the front so the path
	/// reads top down, and stops before parent. For example, Leaf under Root/Mid with parent Root
	/// gives Mid.
	/// </summary>
	public static string GetTransformPath(this Transform transform, Transform parent = null) {
		var list = new List<string>();
		var p = transform.parent;
		while(p != parent && p != null)
		{
			list.Insert(0, p.name);
			p = p.parent;
		}
		return string.Join("/", list.ToArray());
	}
}
