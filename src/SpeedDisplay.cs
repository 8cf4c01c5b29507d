/*
 * Writes the speedometer's Speed into the localized text each frame in LateUpdate.
 */
using UnityEngine;

public class SpeedDisplay : MonoBehaviour
{
	#region Inspector
	[SerializeField] Speedometer _speedometer;
	[SerializeField] TextLocalizer _text;
	#endregion

	#region Unity Hooks
	private void LateUpdate ()
	{
		_text.Format(_speedometer.Speed);
	}
	#endregion
}
