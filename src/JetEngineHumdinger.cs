using UnityEngine;

public class JetEngineHumdinger : BaseHumdinger
{
    /// <summary>
    /// Invoked if character is transitioning to caravan while jetpack is still on - stops force and crashes car
    /// </summary>
    [SerializeField]
    private BaseAction _crashAction;

    /// <summary>
    /// Applied of initialization of the humdinger
    /// </summary>
    [Header("Jetpack settings")]
    [SerializeField]
    private Vector3 _jetForce;

    /// <summary>
    /// This curve is evaluated every frame based on height of car at that time - this is curve allows us
    /// to negate the effects of this humdinger at certain points so player won't out-fly gameplay area
    /// </summary>
    [SerializeField]
    private AnimationCurve _heightLiftForceFactor;

    /// <summary>
    /// Flight energy used per every second of use
    /// </summary>
    [SerializeField]
    private float _energyUsePerSecond = 0.1f;

    #region Unity methods

    private void Update()
    {
        if (IsActivated)
        {
            //Calculate next flight energy usage
            float energyCost = _energyUsePerSecond * Time.deltaTime;

            //Evaluate height based lift factor and apply to force vector
            Vector3 force = _forceNode.Value;
            force.y = _heightLiftForceFactor.Evaluate(_carPhysics.transform.position.y) * _jetForce.y;
            _forceNode.Value = force;

            //Check to see if energy is available - if so, use energy otherwise - deactivate humdinger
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

    public override void HandleCaravanCollision(GameObject caravan)
    {
        if (IsActivated)
        {
            CarHealth health = GetComponentInParent<CarHealth>();
            health.CrashCar();
            PerformAction(_crashAction);
        }
        base.HandleCaravanCollision(caravan);
    }

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();
        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
        AddTempForce(_jetForce);
    }

    protected override void OnHumdingerStop()
    {
        RemoveTempForce();
        base.OnHumdingerStop();
    }

    #endregion
}
