/*
 * Places a friend's name label at an x position equal to their distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScoreMarker : MonoBehaviour
{
	[SerializeField] private Text _text;


	public void Set(string friendName, int distance)
	{
		transform.SetPositionX(distance);
		_text.text = friendName;
	}
}
