/*
 * Moves the car by integrating its motion directly on the transform rather than through a physics
 * body. While the car is awake, each FixedUpdate first applies any bounce merged during the
 * previous step. It then adds gravity, one-step impulses and persistent temporary forces, moves
 * the transform, resolves contact with the floor at y = 0 and checks whether the car has come to
 * rest. Coming to rest runs Land, which disables the collider, puts the car to sleep and fires the
 * landing events, the last of them after a delay. Reset rereads the current car's suspension and
 * tires through the inspector curves, sleeps the car and cancels any pending landed event. Wakeup
 * must be called for motion to start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BounceResponse
{
    public float Friction;
    public float Bounce;

    /// <summary>
    /// Keeps the stronger value of each factor, so several contacts in one step produce a single
    /// response. For example, (0.5, 0.9) merged with (0.7, 0.8) gives Bounce 0.7 and Friction 0.9.
    /// </summary>
    public void Merge(float bounce, float friction)
    {
        Bounce = Mathf.Max(Bounce, bounce);
        Friction = Mathf.Max(Friction, friction);
    }
}

[Serializable]
public class LandedEvent : UnityEvent<float>
{
}
public class CarPhysics : MonoBehaviour
{
    const float _timeToSleep = 0.5f;
    /// <summary>
    /// Compared with the squared speed, so the car counts as still below roughly 0.05 units per
    /// second.
    /// </summary>
    const float _sleepVelocityTolerance = 0.0025000002f;


    /// <summary>
    /// Above this height, each fixed step adds its time to the airborne statistic.
    /// </summary>
    const float _airborneThresholdHeight = 10;

    [SerializeField] private GameState _gameState;

    #region Inspector

    #region Actions

    [Header("Actions")]
    [SerializeField] private BaseAction _landedAction;
    [SerializeField] private BaseAction _floorAction;
    [SerializeField] private BaseAction _crashAction;
    [SerializeField] private BaseAction _crashedAction;


    [SerializeField] private BaseAction _statsAction;

    #endregion

    #region Forces

    [Header("Forces")]
    [SerializeField] private Vector3 _gravity;
    [SerializeField] private float _maxVelocity = 100;
    [SerializeField] private float _bounceThreshold = 5;
    [SerializeField] private float _crashThreshold = 10;

    

    #endregion

    #region CarProperties

    [Header("Car properties")]
    [SerializeField] private CarHealth _carHealth;
    [SerializeField] private AnimationCurve _tiresPerformance;
    [SerializeField] private AnimationCurve _suspensionPerformance;

    #endregion

    [SerializeField] private BoxCollider2D _carCollider;

    #region Events



    [SerializeField] private LandedEvent _onLanding;
    [SerializeField] private LandedEvent _onLanded;
    [SerializeField] private float _landedEventDelay = 1f;
    public LandedEvent OnLanded
    {
        get
        {
            return _onLanded;
        }
    }

    public event Action FloorCollision;

    #endregion

    #endregion

    private CarProperties _carProperties;

    private Vector3 _acceleration;
    private Vector3 _velocity;

    private Vector3 _lastPosition;

    public CarProperties CarProperties
    {
        set { _carProperties = value; }
    }

    public float LastBounceTime { get; private set; }

    public Vector3 Velocity { get { return _velocity; } }
    public Vector3 Acceleration { get { return _acceleration; } }
    public bool IsSleeping { get { return _isSleeping; } }
    public bool MergeBounces { get; set; }


    /// <summary>
    /// Displacement made since the start of the current fixed step. It falls back to the right when
    /// the car has not moved, so callers always get a nonzero direction.
    /// </summary>
    public Vector3 Heading { get { var v = (transform.position - _lastPosition); return v.sqrMagnitude <= 0 ? Vector3.right : v;  } }

    private float _gravityScale = 1;
    public float GravityScale
    {
        get
        {
            return _gravityScale;
        }
        set
        {
            _gravityScale = value;
        }
    }


    /// <summary>
    /// A force stays applied every step until its node is passed back to RemoveTempForce. The
    /// returned node lets each caller remove its own entry directly.
    /// </summary>
    LinkedList<Vector3> _tempForces = new LinkedList<Vector3>();
    private LinkedListNode<Vector3> _tempNode;

    private bool _isSleeping = true;
    private float _lastMobileTime;
    private bool _hasFloorBounced;

    private float _minSpeed = 0.01f;

    private void Awake()
    {
        // Stored as a negative value because it is compared with the downward vertical velocity on
        // floor contact.
        _crashThreshold = -Mathf.Abs(_crashThreshold);
    }

    void Start()
    {
        MergeBounces = true;
        _landedWait = new WaitForSeconds(_landedEventDelay);
        Reset();

    }

    void FixedUpdate()
    {

        // Captured before moving so that Heading reflects this step's movement.
        _lastPosition = transform.position;
        
        if (!_isSleeping)
        {
            if (transform.position.y > _airborneThresholdHeight)
                LogDuration(Time.deltaTime, StatMeasuringUnits.Milliseconds);

            if (MergeBounces)
            {
                if (_hasMergedBounce)
                {
                    // The stored bounce always sends the car upward, whatever the sign of the
                    // vertical velocity was.
                    _velocity.y = Mathf.Abs(_velocity.y) * _mergedBounceResponse.Bounce;
                    _velocity.x *= _mergedBounceResponse.Friction;
                    _hasMergedBounce = false;
                }
            }
            ApplyForces();

            FloorBounce();
            SleepCheck();
        }
    }

    private float _carFrictionFactor = 1;
    private float _carBounceFactor = 1;

    public void Reset()
    {
        _hasFloorBounced = false;

        _carProperties = _gameState.CurrentCar;

        _carBounceFactor = _suspensionPerformance.Evaluate(_carProperties.Get(Performance.Suspension).Current);
        _carFrictionFactor = _tiresPerformance.Evaluate(_carProperties.Get(Performance.Tires).Current);

        

        Sleep();
        // Counters are cleared so the airborne statistic restarts for a new run.
        _duration = 0;
        _previousDuration = 0;
        _carCollider.enabled = true;
       
        // Stops a pending LandedRoutine, so an OnLanded from a previous run never fires after
        // Reset.
        StopAllCoroutines();
    }

    public void ApplyImpulse(Vector3 impulse)
    {
        if (_isSleeping)
            return;

        // Added to acceleration, which ApplyForces clears after one step. An impulse therefore
        // acts for a single step and changes velocity by impulse * 50 * fixedDeltaTime.
        impulse *= 50; //Some default scale
        _acceleration += impulse;
    }

    public LinkedListNode<Vector3> AddTempForce(Vector3 force)
    {
        return _tempForces.AddLast(force);
    }

    public void RemoveTempForce(LinkedListNode<Vector3> node)
    {
        _tempForces.Remove(node);
    }

    BounceResponse _mergedBounceResponse = new BounceResponse();
    private bool _hasMergedBounce;

    public void Bounce(BounceResponse bounce)
    {
        Bounce(bounce.Bounce, bounce.Friction);
    }

    public void Bounce(float bounce = 1, float friction = 1)
    {

        // With merging on, contacts only record the strongest response, and FixedUpdate applies it
        // once at the start of the next step. With merging off, velocity changes immediately.
        if (MergeBounces)
        {
            // The first bounce of a step replaces the values left from the previous step instead
            // of merging with them.
            if (!_hasMergedBounce)
            {
                _mergedBounceResponse.Bounce = bounce;
                _mergedBounceResponse.Friction = friction;
            }
            else _mergedBounceResponse.Merge(bounce, friction);

            _hasMergedBounce = true;
        }
        else
        {
            _velocity.y = Mathf.Abs(_velocity.y) * bounce;
            _velocity.x *= friction;
        }

        LastBounceTime = Time.time;
    }

    public void BounceWithCarProperties(BounceResponse bounce)
    {
        BounceWithCarProperties(bounce.Bounce, bounce.Friction);
    }
    

    public void BounceWithCarProperties(float bounce = 1, float friction = 1)
    {
        // Capped at 1 so that car factors can weaken a response but never amplify it. A factor of
        // 1.2 times a bounce of 0.9 gives 1.08, which is applied as 1.
        bounce = Mathf.Min(1, _carBounceFactor * bounce);
        friction = Mathf.Min(1, _carFrictionFactor * friction);
        Bounce(bounce, friction);
    }

    /// <summary>
    /// Directly scale velocity
    /// </summary>
    public void ScaleVelocity(float bounce = 1, float friction = 1, float minY = 0, float minX = 0)
    {
        // The floors apply after scaling, so with minY 0 a falling velocity of -5 becomes 0.
        _velocity.x = Mathf.Max(minX, _velocity.x * friction);
        _velocity.y = Mathf.Max(minY, _velocity.y * bounce);
    }

    public void SetVelocityAngle(float angle)
    {
        float mag = _velocity.magnitude;
        // A zero velocity has no direction to rotate, so it is left unchanged. The angle is in
        // degrees and the magnitude is kept.
        if (mag > float.Epsilon)
        {
            _velocity.x = Mathf.Cos(angle * Mathf.Deg2Rad) * mag;
            _velocity.y = Mathf.Sin(angle * Mathf.Deg2Rad) * mag;
        }
    }

    public float GetVelocityAngle()
    {
        return Mathf.Atan2(_velocity.y, _velocity.x) * Mathf.Rad2Deg;
    }

    public void SetSpeed(float speed)
    {
        // A zero velocity normalizes to zero, so SetSpeed cannot start a stopped car.
        _velocity = _velocity.normalized * speed;
    }

    public void Sleep()
    {
        _isSleeping = true;
        _velocity = Vector3.zero;

    }

    public void Wakeup()
    {
        _isSleeping = false;
    }

    private void SleepCheck()
    {
        // The car has to stay below the tolerance for a full _timeToSleep seconds. Any faster step
        // restarts the timer.
        if (_velocity.sqrMagnitude <= _sleepVelocityTolerance)
        {
            if (Time.time - _lastMobileTime >= _timeToSleep)
            {
                Debug.Log("<color=#f0f>SLEEP!</color>");
                Land();
            }
        }
        else
            _lastMobileTime = Time.time;
    }

    WaitForSeconds _landedWait;
    private void Land()
    {
        _onLanding.Invoke(transform.position.x);

        // The collider stays off until Reset re-enables it.
        _carCollider.enabled = false;
        Sleep();
        // A crashed car still lands and fires the landing events, but it skips the landed action.
        if(!_carHealth.HasCrashed)
        _landedAction.PerformAction(gameObject, gameObject);
        StartCoroutine(LandedRoutine());

    }

    private IEnumerator LandedRoutine()
    {
        yield return _landedWait;
        _onLanded.Invoke(transform.position.x);
    }

    private void ApplyForces()
    {
        // Velocity gets half the acceleration before the move and half after, so the translation
        // uses the mid-step velocity. With gravity of -20 on y and a fixed step of 0.02, each half
        // adds -0.2, for -0.4 in total.
        float halfDelta = Time.fixedDeltaTime / 2f;
        _acceleration += _gravity * GravityScale * _carProperties.GravityFactor;

        _tempNode = _tempForces.First;
        while (_tempNode != null)
        {
            _acceleration += _tempNode.Value;
            _tempNode = _tempNode.Next;
        }

        _velocity += _acceleration * halfDelta;
        // At or below _minSpeed the car is stopped in place, and neither the move nor the second
        // half-update happens.
        if (_velocity.magnitude > _minSpeed)
        {
            if (_velocity.x < 0)
            {
                Debug.LogWarning("<color=yellow><b>NEGATIVE SPEED DETECTED, clamping speed to 0</b></color>");
                _velocity.x = 0;
                _velocity.y *= 0.8f;
            }
            transform.Translate(_velocity * Time.deltaTime, Space.World);
            _velocity += _acceleration * halfDelta;

        }
        else
        {
            _velocity = Vector3.zero;
        }

        _velocity = Vector3.ClampMagnitude(_velocity, _maxVelocity);
        // Cleared so impulses do not carry into the next step. Gravity and the temporary forces
        // are added again each step.
        _acceleration = Vector3.zero;
    }

    

    private void FloorBounce ()
    {
        if (transform.position.y <= 0)
        {
            
            
            // Snaps the car to the floor. This method does not reflect the velocity itself.
            transform.SetPositionY(0);

            // Floor actions run once per contact. The flag clears when the car is above the floor
            // again.
            if (!_hasFloorBounced)
            {

                if (_velocity.y > 0)
                    Debug.Log("<color=red>Floor bounce while going up!</color>");

                _hasFloorBounced = true;


                if (_carHealth.HasCrashed)
                {
                    
                    // Zero bounce and zero friction stop a crashed car on contact.
                    Bounce(0, 0);
                    _crashedAction.PerformAction(gameObject, gameObject);
                }
                else
                {
                    _floorAction.PerformAction(gameObject, gameObject);
                    // With _crashThreshold at 10, stored as -10, a vertical velocity of -12
                    // triggers the crash action while -8 does not.
                    if (_velocity.y < _crashThreshold)
                    {
                        _crashAction.PerformAction(gameObject, gameObject);
                    }
                }

                if (FloorCollision != null) FloorCollision();
            }

            // Checked on every step at the floor, so the car lands once its vertical speed drops
            // below the bounce threshold.
            if (Mathf.Abs(_velocity.y) < _bounceThreshold)
            {
                Land();
            }
        }
        else if (_hasFloorBounced)
            _hasFloorBounced = false;
    }

    float _duration;
    private int _previousDuration;
    protected void LogDuration(float durationInSeconds, StatMeasuringUnits measuringUnits = StatMeasuringUnits.Seconds)
    {
        // The duration is accumulated in the chosen unit, and each whole unit crossed fires the
        // stats action once. A 0.02 s step logged in milliseconds therefore fires it 20 times.
        if (measuringUnits == StatMeasuringUnits.Milliseconds)
            durationInSeconds *= 1000;
        _duration += durationInSeconds;

        while (_previousDuration < (int)_duration)
        {
            if (_statsAction != null)
                _statsAction.PerformAction(gameObject, gameObject);

            _previousDuration++;
        }
    }
}
