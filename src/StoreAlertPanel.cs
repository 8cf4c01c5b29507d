/*
 * Alert shown when coins run short. It raises a blocker and the panel, shows the reward video
 * offer only when an ad is ready, and logs which case happened. It also punches the panel's scale,
 * vibrates the device and tints the listed price widgets with the insufficient colours, while Hide
 * restores the default colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreAlertPanel : MonoBehaviour
{
	private const string _hasCachedAdEventName = "Ads:AlertRewardedVideoAvailable";
	private const string _noCachedAdEventName = "Ads:AlertRewardedVideoNotAvailable";

    [SerializeField]
    PanelTransition _panelTransition;

    [SerializeField]
    PanelTransition _blockerPanelTransition;

	[SerializeField]
	RewardedVideoAd _rewardedVideoAd;

    [SerializeField]
	GameObject _videoAdPanel;

	[SerializeField]
	Transform _alertPanelTransform;

	[SerializeField, Header("Tween")]
	Vector3 _alertTweenScale = new Vector3(2f, 2f, 1f);

	[SerializeField]
	float _alertTweenDuration = 1.2f;

	[SerializeField]
	GoEaseType _alertTweenEase = GoEaseType.Punch;

	[SerializeField, Header("Giant list of prices to colorize")]
	PriceColorSet _defaulPriceColorSet;

	[SerializeField]
	PriceColorSet _insufficientPriceColorSet;

	[SerializeField, Space(5)]
	Image[] _coinImages;

	[SerializeField]
	Text[] _coinTexts;

	[SerializeField]
	Image[] _gemsImages;

	[SerializeField]
	Text[] _gemsTexts;

	[SerializeField]
	Image[] _backgroundImages;

	GoTween _alertTween;

	/// <summary>
	/// Scale captured in Start so that each Show can reset the panel before replaying the punch.
	/// </summary>
	Vector3 _startScale;

	void Start()
	{
		_startScale = _alertPanelTransform.localScale;
	}

	void OnDestroy()
	{
		if(_alertTween != null)
		{
			_alertTween.destroy();
		}
	}

	public void Show()
  	{
		_blockerPanelTransition.Show();
  		// The reset gives every punch the same starting scale, whatever state an earlier tween
  		// left behind.
  		_alertPanelTransform.localScale = _startScale;

 		bool hasCachedAd = _rewardedVideoAd.IsVideoReady();
  	_videoAdPanel.SetActive(hasCachedAd);
		EventTracker.Emit(hasCachedAd ? _hasCachedAdEventName : _noCachedAdEventName);
		
  		// The tween is built once and kept alive by turning off auto-removal, so later calls
  		// restart it instead of creating another; OnDestroy destroys it.
  		if(_alertTween == null)
	    {
		    _alertTween = _alertPanelTransform.scaleTo(_alertTweenDuration, _alertTweenScale, false);
			_alertTween.easeType = _alertTweenEase;
			_alertTween.autoRemoveOnComplete = false;
	    }
	    else
	    {
		    _alertTween.restart(true);
	    }

		Handheld.Vibrate();
		_panelTransition.Show();
		SetColors(_insufficientPriceColorSet);
  	}

    public void Hide()
    {
			_blockerPanelTransition.Hide();
			_panelTransition.Hide();
	    	SetColors(_defaulPriceColorSet);
    }

	/// <summary>
	/// Every listed text and image gets the set's colour for its kind: coin, gem or background.
	/// </summary>
	void SetColors(PriceColorSet colorSet)
	{
		foreach(var text in _coinTexts)
		{
			text.color = colorSet.CoinColor;
		}

		foreach(var image in _coinImages)
		{
			image.color = colorSet.CoinColor;
		}

		foreach(var text in _gemsTexts)
		{
			text.color = colorSet.GemColor;
		}

		foreach(var image in _gemsImages)
		{
			image.color = colorSet.GemColor;
		}

		foreach(var image in _backgroundImages)
		{
			image.color = colorSet.BackgroundColor;
		}
	}
}
