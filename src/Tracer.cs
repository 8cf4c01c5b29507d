/*
 * Each LateUpdate draws a 100-second debug line from the previous position to the current one.
 */
using UnityEngine;

public class Tracer : MonoBehaviour
{
	#region Fields
	
	Vector3 lastPos;
	[SerializeField] private Color _color;
	#endregion
	#region Methods
	
	void LateUpdate()
	{
		Debug.DrawLine(lastPos, transform.position, _color, 100, false);
		lastPos = transform.position;
	}
	#endregion
}
