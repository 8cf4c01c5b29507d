using UnityEngine;

/// <summary>
/// A HumdingerZ that uses an animation curve to apply lift and boost character's tails in the air - this allows players to stall or execute more complex moves in the air rather
/// than quickly land back on the ground
/// </summary>
public class GlideHumdinger : BaseHumdinger {

    /// <summary>
    /// Boost curve that is evaluated based on current heading of car
    /// </summary>
    [Header("Glide settings")]
    [SerializeField]
    private AnimationCurve _angleBoost;

    /// <summary>
    /// Lift added to car based on its current heading - curve is evaluated based on speed of car
    /// </summary>
    [SerializeField]
    private AnimationCurve _lift;
    /// <summary>
    /// This curve scales the lift added to the car based on its heading - this allows tails to prevent player from scrambling to get on top of cars as they land
    /// </summary>
    [SerializeField]
    private AnimationCurve _angleLiftScale;

    /// <summary>
    /// scalable value to normalize boost added to car
    /// </summary>
    [SerializeField]
    private float _angleBoostScale = 100;

    /// <summary>
    /// Scalable value to normalize the amount of lift added to car
    /// </summary>
    [SerializeField]
    private float _liftScale = 100;

    /// <summary>
    /// lower limit to this particular humdinger's activity - below this limit and the humdinger will be considered stalling and no lift boost will be applied
    /// </summary>
    [SerializeField]
    private float _stallLimit = 10;

    /// <summary>
    /// The upper threshold to resume humdinger boost - once car stalls, the speed has to be above this number before boost resumes
    /// </summary>
    [SerializeField]
    private float _unstallLimit = 30;

    /// <summary>
    /// The amount of flight energy this humdinger consumes per second of use
    /// </summary>
    [SerializeField]
    private float _energyUsePerSecond = 0.1f;

    private bool _isStalled;

    #region Unity methods

    private void Update()
    {
        //cache velocity to prevent constant casting of it from Vector3 to Vector2
        Vector3 velocity = _carPhysics.Velocity;
        float mag = velocity.magnitude;

        //If we are stalled and our speed is above the unstall limit - no longer stalling - resume boost
        if (_isStalled && mag > _unstallLimit)
        {
            _isStalled = false;
        }

        if (IsActivated)
        {
            float energyCost = _energyUsePerSecond * Time.deltaTime;
            if (_energy.IsAvailable(energyCost))
            {
                // Use energy
                _energy.Use(energyCost);
                LogDuration(Time.deltaTime, StatMeasuringUnits.Milliseconds);

                Vector3 direction = velocity.normalized;
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                //evalute boost curve to apply boost to hamster's tail when player is glidng
                Vector3 boost = velocity * _angleBoostScale * _angleBoost.Evaluate(angle);
                //no boost greater than 0 is applied - i.e, hamsters cannot glide higher than they get launched
                boost.y = Mathf.Min(0, boost.y);

                //apply lift 90 degrees to the direction of velocity - normalize lift and scale it by angle heading
                Vector3 lift = Vector3.Cross(direction, -Vector3.forward) * _liftScale * _lift.Evaluate(mag);
                lift *= _angleLiftScale.Evaluate(angle);

                //if we havent stalled yet - see if we should based on limit
                if (!_isStalled && mag < _stallLimit)
                {
                    _isStalled = true;
                }

                //if glide humdinger is stalled - clear forces else combine lift and boost
                SetTempForceValue(_isStalled ? Vector3.zero : lift + boost);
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
        AddTempForce(Vector3.zero);
    }

    protected override void OnHumdingerStop()
    {
        RemoveTempForce();
        base.OnHumdingerStop();
    }

    #endregion
}
