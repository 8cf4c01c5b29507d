/*
 * Draws a level as a row of pip sprites; only setting Current repaints, so Maximum must be set
 * before Current to take effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PipMeter : MonoBehaviour
{
	[SerializeField]
	Image[] _pips;

	[SerializeField]
	Sprite OnPip;

	[SerializeField]
	Sprite OffPip;

	[SerializeField]
	Sprite DisabledPip;

	int _current;

	int _maximum = 10;

	public int Current
	{
		get
		{
			return _current;
		}

		set
		{
			_current = value;
			SetPip(_pips);
		}
	}

	public int Maximum
	{
		get
		{
			return _maximum;
		}

		set
		{
			_maximum = value;
		}
	}

	/// <summary>
	/// An index below Current shows on, below Maximum off, and otherwise disabled: Current 3 and
	/// Maximum 5 with eight pips gives 3 on, 2 off and 3 disabled.
	/// </summary>
	void SetPip(Image[] pips)
	{
		for (var i = 0; i < pips.Length; i++)
		{
			if (i < _current)
			{
				pips[i].sprite = OnPip;
			}
			else if (i < _maximum)
			{
				pips[i].sprite = OffPip;
			}
			else
			{
				pips[i].sprite = DisabledPip;
			}
		}
	}
}
