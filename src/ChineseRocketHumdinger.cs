using UnityEngine;

/// <summary>
/// This humdinger applies force to hamster tails based on the last pointer position/reffered to as fingers or mouse position - this humdinger loosley follows mouse movements
/// in order to provide the player with better flight control and also applies some noise to the calculations this is done to prevent the hamster from easing soley on the position
/// of the mouse to dictate force - forcing the player to never stop moving their mouse and to also dynamically alter their flight path based on force
/// </summary>
public class ChineseRocketHumdinger : BaseHumdinger 
{
    #region Vars

    /// <summary>
    /// Invoked when the rocket runs out of energy and explodes
    /// </summary>
    [SerializeField]
    private BaseAction _explodeAction;

    private float _lastAngle;

    #endregion

    #region Unity methods

    private void Update()
    {
        if (IsActivated)
        {
            float energyCost = _energyUsePerSecond * Time.deltaTime;
            if (_energy.IsAvailable(energyCost))
            {
                // Use energy
                _energy.Use(energyCost);
                _carPhysics.SetVelocityAngle(GetRocketAngle());
                _forceNode.Value = _carPhysics.Velocity.normalized * _force;
            }
            else
            {
                // Run out of juice - rocket explosion
                _carHealth.CrashCar();
                DeactivateHumdinger();
                PerformAction(_explodeAction);
            }
        }
    }

    #endregion

    #region HumdingerBase

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();
        AddTempForce(_carPhysics.Velocity.normalized * _force);
        _lastAngle = -30;
        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
    }

    protected override void OnHumdingerStop()
    {
        RemoveTempForce();
        base.OnHumdingerStop();
    }

    #endregion

    #region Private methods

    private float GetRocketAngle()
    {
        if (_lastPointerPosition != null)
        {
            Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, _carPhysics.transform.position);
            Vector2 finger = (Vector2)_lastPointerPosition;

            // Add some noise
            float time = _carPhysics.transform.position.x * _noiseSpeed;
            finger.x += Mathf.Sin(time) * (_noiseScale * Screen.height);
            finger.y += Mathf.Cos(time * 0.5f) * (_noiseScale * Screen.height);

            Vector2 directionToMouse = finger - screenPosition;
            if (directionToMouse.sqrMagnitude < 10000f)
            {
                return _lastAngle;
            }

            float angleToMouse = Mathf.Atan2(directionToMouse.y, directionToMouse.x) * Mathf.Rad2Deg;
            float currentAngle = _carPhysics.GetVelocityAngle();
            float newAngle = Mathf.Lerp(angleToMouse, currentAngle, _currentAngleInfluence);
            newAngle = Mathf.Clamp(newAngle, -60, 60);
            _lastAngle = newAngle;

            return newAngle;
        }

        return _lastAngle;
    }
    #endregion

    #region private fields

    /// <summary>
    /// Flight energy used per every second of use
    /// </summary>
    [Header("Chinese Rocket settings")]
    [SerializeField]
    private float _energyUsePerSecond = 0.1f;

    /// <summary>
    /// Magnitude of noise to apply to offset of mouse position
    /// </summary>
    [Range (0, 100)]
    [SerializeField]
    private float _noiseScale = 0.1f;

    /// <summary>
    /// Speed at which noise changes
    /// </summary>
    [Range (0, 100)]
    [SerializeField]
    private float _noiseSpeed = 0.5f;

    /// <summary>
    /// The amount of influence to apply from last angle to current angle
    /// </summary>
    [Range (0, 1)]
    [SerializeField]
    private float _currentAngleInfluence = 0.3f;

    /// <summary>
    /// The amount of force to apply to player to thrust skyward
    /// </summary>
    [SerializeField]
    private float _force = 100;

    #endregion
}
