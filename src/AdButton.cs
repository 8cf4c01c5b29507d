/*
 * Routes a Button click through an ad controller: if an ad is due, the serialized click event runs
 * as the ad's completion callback, otherwise it runs at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AdButton : MonoBehaviour
{
	#region Fields
	
	[SerializeField] private Button.ButtonClickedEvent _onClick;
	
	private IAdShowable _adShowable;
	
	private Button _button;

	#endregion

	#region Methods

    private void OnEnable()
    {
    	_button = GetComponent<Button>();
    	_button.onClick.AddListener(HandleClick);
    }

    private void OnDisable()
    {
    	_button.onClick.RemoveListener(HandleClick);
    }

    /// <summary>
    /// Must be called before the first click, since HandleClick uses the controller directly.
    /// </summary>
    public void SetAdcontoller(IAdShowable adShowable)
    {
    	_adShowable = adShowable;
    }

    private void HandleClick()
    {
    	if(_adShowable.ShouldShowAd())
    	{
        	_adShowable.ShowAd(_onClick.Invoke);
    	}
    	else
    	{
    		_onClick.Invoke();
    	}
    }
	#endregion
}
