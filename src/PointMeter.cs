/*
 * Keeps a point count and shows it through the sibling TextLocalizer each time it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointMeter : MonoBehaviour
{
	TextLocalizer _localizer;

	int _current;

	public int Current
	{
		get
		{
			return _current;
		}

		set
		{
			_current = value;
			_localizer.Format(_current);
		}
	}

	void Awake()
	{
		_localizer = GetComponent<TextLocalizer>();	
	}
}
