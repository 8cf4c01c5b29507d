/*
 * Rotates by _rotationSpeed degrees per second on each axis using unscaled time, so it keeps
 * turning while Time.timeScale is zero.
 */
using UnityEngine;

public class UnscaledTimeRotator : MonoBehaviour
{
	#region Inspector

	[SerializeField]
	private Vector3 _rotationSpeed;

	[SerializeField]
	private Space _rotationSpace;

	#endregion

	#region Unity Hooks

	private void Update ()
	{
		transform.Rotate(_rotationSpeed * Time.unscaledDeltaTime, _rotationSpace);	
	}
	#endregion
}
