/*
 * Base behaviour for an ability that a fullscreen pointer press switches on and a release switches
 * off, gated by energy, a cooldown and a running time scale. Start looks up the car's physics,
 * spin and health components in parent objects and the energy component on the same object, then
 * subscribes to the input handler. The handler and StartEnabled must therefore be assigned before
 * Start runs. Activation spends the minimum energy, runs the activation action with a token, calls
 * OnHumdingerStart and fires the animator trigger. Deactivation removes the temporary force, calls
 * OnHumdingerStop, starts the cooldown and stops the token. Subclasses add behaviour through the
 * two hooks, the collision handlers and the temporary-force helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

[RequireComponent(typeof(HumdingerEnergy))]
public abstract class BaseHumdinger : MonoBehaviour
{
    [SerializeField]
    private FullscreenInputHandler _fullscreenInputHandler;

    [SerializeField, Header("Actions")]
    private ActionContext _actionContext;

    [SerializeField]
    private BaseAction _activationAction;

    [SerializeField]
    private BaseAction _deactivationAction;

    [SerializeField]
    private bool _deactivateOnCollision = true;

    [SerializeField]
    private BaseAction _collisionEffect;

    [SerializeField]
    protected BaseAction _statsAction;

    [SerializeField, Header("Cooldown")]
    [FormerlySerializedAs("_coolDownTime")]
    private float _coolDownDuration = 0.5f;

    /// <summary>
    /// Absolute Time.time after which activation is allowed again; zero lets activation happen at
    /// once.
    /// </summary>
    private float _cooledDownTime;

    [SerializeField]
    private float _minEnergyUsage = 1f;

    protected float MinEnergyUsage
    {
        get { return _minEnergyUsage; }
    }

    protected CarPhysics _carPhysics;
    protected CarSpin _carSpin;
    protected CarHealth _carHealth;
    protected HumdingerEnergy _energy;

    protected Animator _animator;
    private readonly int _activateTrigger = Animator.StringToHash("Activate");
    private readonly int _deactivateTrigger = Animator.StringToHash("Deactivate");

    /// <summary>
    /// Node for the force this humdinger registered with CarPhysics, or null; keeping it lets the
    /// same force be edited or removed later.
    /// </summary>
    protected LinkedListNode<Vector3> _forceNode;

    public FullscreenInputHandler FullscreenInputHandler
    {
        set { _fullscreenInputHandler = value; }
    }

    public ActionContext ActionContext
    {
        set { _actionContext = value; }
    }

    public bool StartEnabled { get; set; }
    public bool IsEnabled { get; private set; }
    public bool IsActivated { get; private set; }
    /// <summary>
    /// For example, with a 0.5 s cooldown and a deactivation at time 10, this turns true at time
    /// 10.5.
    /// </summary>
    public bool IsCooledDown { get { return Time.time >= _cooledDownTime; } }

    /// <summary>
    /// Screen position of the held pointer, updated while dragging and null once the pointer is
    /// released.
    /// </summary>
    protected Vector2? _lastPointerPosition;
    /// <summary>
    /// Subclasses can clear this to keep the humdinger active after the pointer is released.
    /// </summary>
    protected bool _deactivateOnPointerUp = true;

    private void Start()
    {
        _carPhysics = GetComponentInParent<CarPhysics>();
        _carSpin = GetComponentInParent<CarSpin>();
        _carHealth = GetComponentInParent<CarHealth>();
        _energy = GetComponent<HumdingerEnergy>();
        _animator = GetComponentInChildren<Animator>();

        if (_fullscreenInputHandler != null)
        {
            _fullscreenInputHandler.PointerDown += OnPointerDown;
            _fullscreenInputHandler.PointerUp += OnPointerUp;
            _fullscreenInputHandler.Drag += OnDrag;
        }

        if (StartEnabled)
        {
            EnableHumdinger();
        }
    }

    private void OnDestroy()
    {
        // Disabling first lets an active humdinger remove its force and stop its token before the
        // input events are detached.
        DisableHumdinger();

        if (_fullscreenInputHandler != null)
        {
            _fullscreenInputHandler.PointerDown -= OnPointerDown;
            _fullscreenInputHandler.PointerUp -= OnPointerUp;
            _fullscreenInputHandler.Drag -= OnDrag;
        }
    }

    /// <summary>
    /// The energy low limit is set to the activation cost so the energy display turns to its low
    /// colour exactly when activation is no longer possible. The stats counters restart from zero,
    /// and the cooldown is cleared so the first press works at once.
    /// </summary>
    public void EnableHumdinger()
    {
        _energy.LowEnergyLimit = _minEnergyUsage;
        _energy.Recharge();
        _duration = 0f;
        _previousDuration = 0;
        ResetCoolDown();
        IsActivated = false;
        IsEnabled = true;
    }

    public void DisableHumdinger()
    {
        DeactivateHumdinger();
        ResetCoolDown();
        IsEnabled = false;
    }

    /// <summary>
    /// The collision effect runs whether or not the collision deactivates the humdinger.
    /// </summary>
    public virtual void HandleCaravanCollision(GameObject caravan)
    {
        if (_deactivateOnCollision)
        {
            DeactivateHumdinger();
        }
        PerformAction(_collisionEffect);
    }

    public virtual void HandleFloorCollision()
    {
    }

    protected void PerformAction(BaseAction action)
    {
        if (_actionContext != null && action != null)
        {
            _actionContext.PerformAction(action, gameObject);
        }
    }

    /// <summary>
    /// Returns null when there is no context or no action, and callers must allow for that.
    /// </summary>
    protected ActionToken PerformActionWithToken(BaseAction action)
    {
        if (_actionContext != null && action != null)
        {
            return _actionContext.PerformActionWithToken(action, gameObject);
        }
        return null;
    }

    /// <summary>
    /// Replaces any force already registered, so each humdinger contributes at most one temporary
    /// force at a time.
    /// </summary>
    protected void AddTempForce(Vector3 force)
    {
        if (_forceNode != null)
        {
            _carPhysics.RemoveTempForce(_forceNode);
        }
        _forceNode = _carPhysics.AddTempForce(force);
    }

    protected void RemoveTempForce()
    {
        if (_forceNode != null)
        {
            _carPhysics.RemoveTempForce(_forceNode);
            _forceNode = null;
        }
    }

    /// <summary>
    /// Writes the node's Value in place, so the registered force changes without being removed and
    /// re-added; does nothing when no force is registered.
    /// </summary>
    protected void SetTempForceValue(Vector3 value)
    {
        if (_forceNode != null)
        {
            _forceNode.Value = value;
        }
    }

    private void OnPointerDown(PointerEventData eventData)
    {
        // Presses while disabled are ignored entirely, including the position.
        if (!IsEnabled)
        {
            return;
        }

        _lastPointerPosition = eventData.position;
        ActivateHumdinger();
    }

    private void OnDrag(PointerEventData eventData)
    {
        _lastPointerPosition = eventData.position;
    }

    private void OnPointerUp(PointerEventData eventData)
    {
        // The position is always cleared on release, even when the flag keeps the humdinger
        // active.
        _lastPointerPosition = null;
        if (_deactivateOnPointerUp)
        {
            DeactivateHumdinger();
        }
    }

    private float _duration;
    private int _previousDuration;

    /// <summary>
    /// Fires the stats action once per whole unit crossed by the running total. For example, totals
    /// of 0.7 and then +0.6 give 1.3, so one action fires and the counter becomes 1. In
    /// milliseconds, 0.05 becomes 50 and fires 50 actions.
    /// </summary>
    protected void LogDuration(float durationInSeconds, StatMeasuringUnits measuringUnits = StatMeasuringUnits.Seconds)
    {
        if (measuringUnits == StatMeasuringUnits.Milliseconds)
        {
            durationInSeconds *= 1000f;
        }

        _duration += durationInSeconds;
        while (_previousDuration < (int)_duration)
        {
            PerformAction(_statsAction);
            _previousDuration++;
        }
    }

    private ActionToken _activationToken;

    protected void ActivateHumdinger()
    {
        if (CanActivate())
        {
            _activationToken = PerformActionWithToken(_activationAction);
            IsActivated = true;
            // CanActivate has already confirmed enough energy, so this always subtracts the cost.
            _energy.Use(_minEnergyUsage);
            OnHumdingerStart();
            if (_animator != null)
            {
                _animator.SetTrigger(_activateTrigger);
            }
        }
    }

    protected void DeactivateHumdinger()
    {
        // The guard makes repeated deactivation calls harmless, which lets pointer-up, collisions,
        // disabling and destruction all call this.
        if (IsActivated)
        {
            RemoveTempForce();
            OnHumdingerStop();
            StartCoolDown();
            IsActivated = false;

            if (_activationToken != null)
            {
                _activationToken.StopAction(true);
            }

            PerformAction(_deactivationAction);
            if (_animator != null)
            {
                _animator.SetTrigger(_deactivateTrigger);
            }
        }
    }

    protected virtual void OnHumdingerStart()
    {
    }

    protected virtual void OnHumdingerStop()
    {
    }

    /// <summary>
    /// A zero time scale blocks activation, so presses during a pause do nothing.
    /// </summary>
    private bool CanActivate()
    {
        return
            !IsActivated &&
            IsCooledDown &&
            _energy.IsAvailable(_minEnergyUsage) &&
            Time.timeScale > 0f;
    }

    private void ResetCoolDown()
    {
        _cooledDownTime = 0f;
    }

    private void StartCoolDown()
    {
        _cooledDownTime = Time.time + _coolDownDuration;
    }
}
