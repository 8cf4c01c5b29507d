/*
 * Spins a target around an axis while the pointer is dragged horizontally, and lets it coast on
 * release. OnDrag stores the latest x delta. LateUpdate applies that delta once per frame and
 * records it in an eight-slot ring buffer. OnEndDrag averages the buffer into a momentum angle for
 * a relative GoKit tween with cubic ease-out. A new pointer press destroys any coasting tween so
 * the object can be grabbed again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragSpinner : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerDownHandler
{
	const int _historySize = 8;
	//  Inspector  ---------------------------------------------------------------------------------
	[SerializeField] Transform _targetTransform;
	[SerializeField] float _rotationMomentum = 12;
	[SerializeField] float _durationMomentum = 1.2f;
	[SerializeField] Vector3 _rotationAxis = Vector3.up;

//  Member Variables  --------------------------------------------------------------------------
    GoTween _easeTween;

    float [] _history;
    int _historyIndex;

    bool _isDragging;
    float _lastDelta;

//  Unity Hooks  -------------------------------------------------------------------------------    
    private void Awake()
    {
		_history = new float[_historySize];

		// Normalized so spin speed does not depend on the length of the axis set in the inspector.
		_rotationAxis.Normalize();
    }

    private void OnDestroy()
    {
        Go.removeTween(_easeTween);
    }

	/// <summary>
	/// Editor reset defaults the target to this object's own transform.
	/// </summary>
	private void Reset()
	{
		if (_targetTransform == null)
		{
			_targetTransform = transform;
		}
	}

    // track the delta updates for spin momentum on end drag
    private void LateUpdate()
    {
        if (_isDragging)
        {
			//rotate the object
			_targetTransform.Rotate(_rotationAxis* _lastDelta);

			_history[_historyIndex] = _lastDelta;
			// Wraps so only the last eight frames are kept.
			_historyIndex = (_historyIndex + 1) % _historySize;
			// Cleared so frames without a drag event record zero instead of repeating the previous
			// delta.
			_lastDelta = 0;
        }
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		if (_easeTween != null)
		{
			_easeTween.destroy();
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		_isDragging = true;
		ResetHistory();
		eventData.Use();
	}

	public void OnDrag(PointerEventData eventData)
	{
        // Negated, so dragging right turns by a negative angle around the axis.
        _lastDelta = -eventData.delta.x;
        eventData.Use();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		_isDragging = false;
		// determine ease of "fling" animation
		float average = 0;
		for (int i = 0; i < _historySize; ++i)
        {
            average += _history[i];
        }
        // Divides by the full buffer size even for shorter drags, since cleared slots count as
        // zero; e.g. two frames of 8 px give an average of 2, and with momentum 12 that is 24
        // degrees.
        average /= _historySize;

        float angleMomentum = average * _rotationMomentum;

		// start easing tween
		_easeTween = _targetTransform.localEulerAnglesTo(_durationMomentum, _rotationAxis * angleMomentum, true);
        _easeTween.easeType = GoEaseType.CubicOut;

		ResetHistory();
	}

    private void ResetHistory()
    {
		System.Array.Clear(_history, 0, _historySize);
		_historyIndex = 0;
        _lastDelta = 0;

    }
}
