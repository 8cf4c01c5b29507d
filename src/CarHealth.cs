/*
 * Keeps an integer health pool for the player's car and reports it as a 0 to 1 fraction through
 * HealthChanged. Reset must run first. It takes full health from the current car's Chassis stat,
 * derives the warning limit, reattaches the wheels and stops any running action tokens. DamageCar
 * lowers health and starts the warning action once health reaches the limit. At zero it hands off
 * to CrashCar, which releases the wheels, fires the crash event and starts the crashed action.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Car health from numeric point of view
/// </summary>
public class CarHealth : MonoBehaviour
{
    /// <summary>
    /// Fraction of full health at or below which the warning action starts.
    /// </summary>
    [SerializeField] private float _healthWarningLimit = .25f;
    [SerializeField] private GameState _gameState;

    [SerializeField] private BaseAction _crashedAction;
    [SerializeField] private BaseAction _healthWarningAction;
    [SerializeField] private UnityEvent _onCrashed;

    public event Action<float> HealthChanged;

    /// <summary>
    /// Starts at 1 so that NormalizedHealth divides by a nonzero value before Reset runs.
    /// </summary>
    private int _fullHealth = 1;
    private int _carHealth;
    private int _carHealthWarningLimit;


    private ActionToken _healthWarningToken;
    private ActionToken _crashedToken;
    private CarProperties _carProperties;


    private bool _hasCrashed;
    public bool HasCrashed { get { return _hasCrashed; } }

    public bool Invincible { get; set; }

    public float NormalizedHealth { get { return (float)_carHealth / _fullHealth; } }


    public void Reset()
    {
        _carProperties = _gameState.CurrentCar;

        _fullHealth = _carProperties.Get(Performance.Chassis).Current;
        SetHealth(_fullHealth);

        // At least 1, so even a small health pool gets a warning. A Chassis of 8 gives
        // RoundToInt(8 * 0.25) = 2, while a Chassis of 1 gives 0.25, which rounds to 0 and is
        // lifted to 1.
        _carHealthWarningLimit = Mathf.Max(1, Mathf.RoundToInt(_fullHealth*_healthWarningLimit));

        _hasCrashed = false;
        Invincible = false;

        var dynamicLoader = GetComponentInChildren<DynamicPropsLoader>();
        if (dynamicLoader != null)
            dynamicLoader.ReattachWheels();

        if (_healthWarningToken != null)
            _healthWarningToken.StopAction(true);

        if (_crashedToken != null)
            _crashedToken.StopAction(true);
    }

    public void DamageCar(int amount = 1)
    {
        if (_carHealth >= 0 && !Invincible)
        {
            // Clamped at zero so that damage larger than the remaining health never makes it
            // negative. Damage is ignored entirely while Invincible is set.
            SetHealth(Mathf.Max(0, _carHealth - amount));

            if (_carHealth <= 0)
                CrashCar();
            else
            {
                // The token check keeps later hits from starting the warning action again.
                if (_carHealth <= _carHealthWarningLimit && _healthWarningToken == null)
                    _healthWarningToken = _healthWarningAction.PerformActionWithToken(gameObject, gameObject);
            }
        }
    }

    public void CrashCar()
    {
        if (!_hasCrashed)
        {
            CrashWheels();

            if (_healthWarningToken != null)
                _healthWarningToken.StopAction(true);


            // Set before SetHealth so that HealthChanged listeners already see HasCrashed as true.
            _hasCrashed = true;
            SetHealth(0);
            _onCrashed.Invoke();

            if (_crashedToken == null)
            {
                _crashedToken = _crashedAction.PerformActionWithToken(gameObject, gameObject);
            }
        }
    }

    private void SetHealth(int health)
    {
        _carHealth = health;
        if (HealthChanged != null) 
            HealthChanged((float)_carHealth / _fullHealth);
    }


    private void CrashWheels()
    {
        var dynamicLoader = GetComponentInChildren<DynamicPropsLoader>();
        if (dynamicLoader != null)
            dynamicLoader.ReleaseWheels();
    }



}
