/*
 * Tuning row that switches between a compact and an expanded panel and moves points between its
 * active pip meter and a shared point meter, then refreshes the plus and minus buttons and mirrors
 * the active meter onto the compact one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class PipMeterPane : MonoBehaviour
{
	[SerializeField]
	GameObject _normalPanel;

	[SerializeField]
	GameObject _activePanel;

	[SerializeField]
	Button _tuneButton;

	[SerializeField]
	PointMeter _pointMeter;

	[SerializeField]
	PipMeter _pipMeterNormal;

	[SerializeField]
	PipMeter _pipMeterActive;

	[SerializeField]
	Button _minusButton;

	[SerializeField]
	Button _plusButton;

	[SerializeField]
	GameObject _descriptionLabel;

	[SerializeField]
	Button _applyButton;

	[SerializeField]
	UnityEvent _onApply;

	LayoutElement _layoutElement;

	public PipMeter Meter
	{
		get
		{
			return _pipMeterActive;
		}
	}

	public bool Interactable
	{
		get
		{
			return _tuneButton.interactable;
		}

		set
		{
			_tuneButton.interactable = value;
		}
	}

	public bool Applyable
	{
		get
		{
			return _applyButton.interactable;
		}

		set
		{
			_applyButton.interactable = value;
		}
	}

	void Awake()
	{
		_layoutElement = GetComponent<LayoutElement>();
	}

	public void OpenPane(bool open)
	{
		var closed = !open;
		_normalPanel.SetActive(closed);
		_activePanel.SetActive(open);
		// The expanded panel needs more room, so the layout element's minimum height grows to 113
		// when open and drops to 89 when closed.
		_layoutElement.minHeight = open ? 113: 89;
		UpdateState();
	}

	public void Change(int delta)
	{	
		// Points move one for one: raising the meter by 1 takes 1 from the point meter, and the
		// buttons that UpdateState disables are the only bound on either value.
		_pipMeterActive.Current += delta;
		_pointMeter.Current -= delta;
		Apply();
		UpdateState();
	}

	public void Apply()
	{
		_onApply.Invoke();
	}

	public void UpdateState()
	{
		_minusButton.interactable = _pipMeterActive.Current != 0;
		_plusButton.interactable = _pipMeterActive.Current != _pipMeterActive.Maximum && _pointMeter.Current > 0;
		// Maximum is copied before Current because only Current's setter repaints the compact
		// meter.
		_pipMeterNormal.Maximum = _pipMeterActive.Maximum;
		_pipMeterNormal.Current = _pipMeterActive.Current;
	}
}
