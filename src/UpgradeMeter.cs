/*
 * Radial upgrade gauge. Setting Current tweens the overlay's fill toward a curve-mapped value
 * through the FillAmount property and updates the localized number. Setting Maximum fills the
 * range ring from the same curve.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMeter : MonoBehaviour
{
	[SerializeField]
	TextLocalizer _currentText;

	[SerializeField]
	Image _radialOverlay;

	[SerializeField]
	Image _radialRangeImage;

	[SerializeField]
	AnimationCurve _fillAmountLookup;

	int _current;
	
	[SerializeField, Header("Tween settings")]
	GoEaseType _easeType = GoEaseType.BounceOut;

	[SerializeField]
	float _easeDuration = .3f;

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
			SetValue();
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
			_radialRangeImage.fillAmount = _fillAmountLookup.Evaluate(_maximum);
		}
	}

	public float FillAmount
	{
		get
		{
			return _radialOverlay.fillAmount;
		}

		set
		{
			_radialOverlay.fillAmount = value;
		}
	}

	void SetValue()
	{
		// GoKit finds the tweened property by its name string, so renaming FillAmount breaks the
		// tween.
		var config = new GoTweenConfig().floatProp("FillAmount", _fillAmountLookup.Evaluate(_current), false).setEaseType(_easeType);
		Go.to(this, _easeDuration, config);
		_currentText.Format(_current);
	}
}
