/*
 * Logs, in cyan, when this object's renderer becomes visible or invisible to cameras.
 */
using UnityEngine;

public class VisibilityReporter : MonoBehaviour
{
	void OnBecameInvisible()
	{
		Debug.Log("<color=cyan>Became invisible</color>", this);
	}

	void OnBecameVisible()
	{
		Debug.Log("<color=cyan>Became visible</color>", this);
	}
}
