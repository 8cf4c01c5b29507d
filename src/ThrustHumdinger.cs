using UnityEngine;

public class ThrustHumdinger : BaseHumdinger
{
    [Header("Thrust settings")]
    [SerializeField]
    private Vector3 _thrustForce;

    /// <summary>
    /// Flight energy used per every second of use
    /// </summary>
    [SerializeField]
    private float _energyUsePerSecond = 0.1f;

    /// <summary>
    /// Angle at which the thrust is initiated and the humdinger takes over control from user input
    /// </summary>
    [SerializeField]
    private float _initialAngle = 10f;

    /// <summary>
    /// Gravity Scale to use while thrusting through air
    /// </summary>
    [SerializeField]
    private float _gravityScale = 0.1f;

    #region Unity methods

    private void Update()
    {
        if (IsActivated)
        {
            //Use flight energy
            float energyCost = _energyUsePerSecond * Time.deltaTime;
            LogDuration(Time.deltaTime, StatMeasuringUnits.Milliseconds);
            if (_energy.IsAvailable(energyCost))
            {
                _energy.Use(energyCost);
            }
            else
            {
                DeactivateHumdinger();
            }
        }
    }

    #endregion

    #region HumdingerBase

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();

        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
        _carPhysics.SetVelocityAngle(_initialAngle);
        _carPhysics.GravityScale = _gravityScale;

        AddTempForce(_thrustForce);
    }

    protected override void OnHumdingerStop()
    {
        RemoveTempForce();
        _carPhysics.GravityScale = 1f;

        base.OnHumdingerStop();
    }

    #endregion
}
