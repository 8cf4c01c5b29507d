/*
 * Runs the pull-back-and-release launch: the player drags the car backwards along x, and releasing
 * it fires the car forward onto a ramp. OnEnable puts the car at the start point, moves the piston
 * under the car's tail fixture and subscribes to the input handler's drag events; OnDisable
 * removes those subscriptions. Launch turns the drag distance into a force through curves and
 * tweens the car to the launch point. FinishLaunch then adds the ramp-angle bonus, chains two
 * tweens over the mini ramp and the ramp, and raises the launch event. Update drives the drag
 * sound's volume from the car's speed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragLauncher : MonoBehaviour {
    [SerializeField]
	private FullscreenInputHandler _fullscreenInputHandler = null;
    [SerializeField]
	private GameState _gameState = null;

    [SerializeField]
	private Transform _carTransform = null;
    [SerializeField]
    private Transform _pistonTransform = null;

    [SerializeField, Header("Sfx")]
    private AudioClip _launchSfx;
    [SerializeField]
	private AudioClip _hitRampSfx;
    [SerializeField]
    private AudioSource _draglaunchAudioSource;
    [SerializeField]
    private AnimationCurve _dragLaunchVolumeCurve;
    [SerializeField]
    private AnimationCurve _dragLaunchPitchCurve;

    [SerializeField, Header("Launch world settings")]
	private Camera _camera = null;
    [SerializeField]
	private Transform _startPositionTransform = null;

    [SerializeField]
	private Transform _draglimitPositionTransform = null;
    [SerializeField]
	private Transform _launchPositionTransform = null;

    [SerializeField]
	private Transform _rampStartPositionTransform = null;

    [SerializeField]
	private float _rampLength = 12.75f;
    [SerializeField]
	private float _miniRampLength = 7f;
    [SerializeField]
	private Transform _rampTransform = null;

    [SerializeField]
	private RampRotation _rampRotation = null;

    [SerializeField]
	private AnimationCurve _accelerationBonus = null;
    [SerializeField]
	private AnimationCurve _angleBonus = null;

    [SerializeField]
	private AnimationCurve _launchForce = null;
    [SerializeField, Header("Launch tween")]
	private float _launchDuration = 0.5f;
    [SerializeField]
	private GoEaseType _launchEase = GoEaseType.QuadIn;
    [SerializeField]
	private UnityEvent _onLaunching = null;

	[SerializeField]
	private LaunchEvent _onLaunch = null;

	public UnityEvent _onCarOnLaunchPosition;

	private Vector3 _startDragPos = Vector3.zero;
	private Vector3 _startPos = Vector3.zero;
	private float _maxDragDistance = 0f;
	private float _zDist = 0f;
    private float _carAcceleration;

    private GoTween _launchTween = null;

	private Transform _originalPistonParent = null;
    private Transform _modelFixtureTransform = null;

    private void OnEnable() {
		_carAcceleration = _gameState.CurrentCar.Get(Performance.Acceleration).Current;

		_startPos = _startPositionTransform.position;
		// With the drag limit left of the start this is positive; Launch divides the drag distance
		// by it.
		_maxDragDistance = _startPos.x - _draglimitPositionTransform.position.x;
		_carTransform.position = _startPos;
        Transform fixtureTail = _carTransform.FindChildRecursive(CarFixturePoint.FixtureTail.ToString());
        _originalPistonParent = _pistonTransform.parent;
        // Parented without keeping world position and then reset, so the piston sits exactly on
        // the tail fixture and moves with the car while dragged.
        _pistonTransform.SetParent(fixtureTail, false);
        _pistonTransform.ResetLocalTransform();

		_fullscreenInputHandler.Drag += OnDrag;
		_fullscreenInputHandler.BeginDrag += OnBeginDrag;
		_fullscreenInputHandler.EndDrag += OnEndDrag;

		_modelFixtureTransform = _carTransform.Find("ModelFixture");

		_onCarOnLaunchPosition.Invoke();
    }

    private void OnDisable() {
		_fullscreenInputHandler.Drag -= OnDrag;
		_fullscreenInputHandler.BeginDrag -= OnBeginDrag;
		_fullscreenInputHandler.EndDrag -= OnEndDrag;
    }

    private Vector3 _lastPos;
    private void Update()
    {
        if (_draglaunchAudioSource.enabled)
        {
            // SFX
            float lastDist = Mathf.Abs(_carTransform.position.x - _lastPos.x);
            float speed = lastDist / Time.deltaTime;
            // Moves the volume one fifth of the way toward the curve's value each frame, smoothing
            // jitter: heading from 0 toward 1 it goes 0.2, then 0.36.
            _draglaunchAudioSource.volume = (_draglaunchAudioSource.volume * 4f + _dragLaunchVolumeCurve.Evaluate(speed)) / 5f;

            _lastPos = _carTransform.position;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
		_startDragPos = eventData.pointerCurrentRaycast.worldPosition;
		// Camera-space depth of the grab point, reused by OnDrag so later pointer positions are
		// projected onto the same plane.
		_zDist = _camera.transform.InverseTransformPoint(_startDragPos).z;
        eventData.Use();

        _lastPos = _carTransform.position;
        _draglaunchAudioSource.enabled = true;
        _draglaunchAudioSource.Play();
    }

    public void OnDrag(PointerEventData eventData)
    {
		Vector3 curDragPos = _camera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, _zDist));
		// The car can move only between the drag limit and the start, never ahead of the start.
		curDragPos.x = Mathf.Clamp(curDragPos.x, _draglimitPositionTransform.position.x, _startPos.x);

		_carTransform.SetPositionX(curDragPos.x);
		
		eventData.Use();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
		float dist = Mathf.Abs(_carTransform.position.x - _startPos.x);
		// Releasing without pulling back launches nothing.
		if (dist > 0f) {
			Launch(dist);
		}
		
        eventData.Use();
        StopDragSfx();
    }

    public void Launch(float dist)
    {
        StopDragSfx();

        // no double booking.
        if (_launchTween != null && _launchTween.state == GoTweenState.Running)
        {
            return;
        }

        // Example: pulling 3 units back with a 6-unit limit gives 0.5, which the force curve maps
        // to the base launch value.
        float percent = dist / _maxDragDistance;
        float launchValue = _launchForce.Evaluate(percent);

        float accelerationBonus = _accelerationBonus.Evaluate(_carAcceleration);
        float totalLaunchForce = launchValue * accelerationBonus;

        // A larger acceleration bonus also shortens the run to the launch point; a bonus of 2
        // halves the duration.
        float launchDuration = _launchDuration / accelerationBonus;
        _launchTween = _carTransform.positionTo(launchDuration, _launchPositionTransform.position);
        _launchTween.easeType = _launchEase;
        _launchTween.setOnCompleteHandler((t) =>
        {
            float launchSpeedMps = Mathf.Max(50f, dist / launchDuration * 4f);
            FinishLaunch(totalLaunchForce, launchSpeedMps);
        });
        _onLaunching.Invoke();

        AudioSource.PlayClipAtPoint(_launchSfx, Vector3.zero);
    }

    void StopDragSfx()
    {
        _draglaunchAudioSource.Stop();
        _draglaunchAudioSource.enabled = false;
    } 

    void FinishLaunch(float launchForce, float speed)
    {
        // Keeps its world pose so the piston stays behind instead of riding up the ramp with the
        // car.
        _pistonTransform.SetParent(_originalPistonParent, true);

        // Freezes the ramp while the angle is scored and the car runs up it; the chain's
        // completion handler turns rotation back on.
        _rampRotation.enabled = false;
        var angleBonus = _angleBonus.Evaluate(_rampTransform.localEulerAngles.z);
        // An angle bonus above 10 marks the launch as perfect, which is passed on with the launch
        // event.
        bool isPerfect = angleBonus > 10f;
        launchForce += angleBonus;

        Debug.Log(string.Format("launchforce: {2} ({3}) angle {0}, perfect {1}", _rampTransform.localEulerAngles.z, isPerfect, launchForce, launchForce - angleBonus));

        // launch tween
        Vector3 targetPosition = _rampTransform.TransformPoint(new Vector3(_rampLength, 0f, 0f));
        targetPosition.y += 0.2f;

        AudioSource.PlayClipAtPoint(_hitRampSfx, Vector3.zero);

        _modelFixtureTransform.LookAt(targetPosition);

        // Durations are length divided by force, so force acts as a speed: force 5 crosses the
        // 12.75 ramp in 2.55 seconds.
        GoTween miniJumpTween = _carTransform.positionTo(_miniRampLength / launchForce, _rampStartPositionTransform.position);
        miniJumpTween.easeType = GoEaseType.Linear;

        GoTween rampTween = _carTransform.positionTo(_rampLength / launchForce, targetPosition);
        rampTween.easeType = GoEaseType.Linear;

        GoTweenChain chain = new GoTweenChain().append(miniJumpTween).append(rampTween);
        chain.autoRemoveOnComplete = true;
        chain.play();
        chain.setOnCompleteHandler((t) =>
        {
            // Reports the final force, the ramp's angle and whether the launch was perfect.
            _onLaunch.Invoke(launchForce, _rampTransform.localEulerAngles.z, isPerfect);
			_rampRotation.enabled = true;
        });
    }
}
