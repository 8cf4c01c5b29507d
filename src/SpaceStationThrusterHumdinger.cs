using UnityEngine;

/// <summary>
/// This humdinger causes a character's gravity to lessen based on a provided animation curve and then amplifes their movement to provide the player with more direction
/// options which, if landed on a lengthy caravan - gives the player a burst of speed
/// controlled 
/// </summary>
public class SpaceStationThrusterHumdinger : BaseHumdinger {

    /// <summary>
    /// Haxis thrust for the the thruster humdinger to use
    /// </summary>
    [Header("Space Station Thrusters settings")]
    [SerializeField]
    private Vector3 _thrustForce;

    /// <summary>
    /// Some additional thrust for character to use - this is applied at initial activaton of the humdinger to stop any acceceleration the character might have prior
    /// to activating the humdinger
    /// </summary>
    [SerializeField]
    private Vector3 _activationForce;

    /// <summary>
    /// value applied to hamster's gravity to alter their flight path - this value changes every frame based on 
    /// position of hamster on screen.  Character is either pushed towards atmosphere, kept in a stable orbit or 
    /// pushed into deep space
    /// </summary>
    [SerializeField]
    private AnimationCurve _gravityEffectCurve;

    /// <summary>
    /// Flight energy used per every second of use
    /// </summary>
    [SerializeField]
    private float _energyUsePerSecond = 0.1f;

    /// <summary>
    /// Friction to apply to character when humdinger is suspended - this prevents them from simply throwing theirself into the atmosphere
    /// </summary>
    [SerializeField]
    private float _friction = 0.7f;

    /// <summary>
    /// Minumim speed to maintain along xaxis - used after air friction is applied to prevent players from flying lopsided attached to a caravan
    /// </summary>
    [SerializeField]
    private float _minXSpeed = 20f;

    #region Unity methods

    private void Update() 
    {
        if (IsActivated)
        {
            float energyCost = _energyUsePerSecond * Time.deltaTime;

            UpdateGravityScale();
            if (_energy.IsAvailable(energyCost))
            {
                _energy.Use(energyCost);
            }
            else
            {
                DisableHumdinger();
            }
        }
	}
    #endregion

    #region HumdingerBase

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();
        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
        UpdateGravityScale();
        _carPhysics.ApplyImpulse(_activationForce);
        _carPhysics.ScaleVelocity(1f, _friction, 0f, _minXSpeed);
    }

    protected override void OnHumdingerStop()
    {
        _carPhysics.GravityScale = 1f;
        base.OnHumdingerStop();
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Evaluates curve based on current car height and updates car's gravity scale
    /// </summary>
    private void UpdateGravityScale()
    {
        _carPhysics.GravityScale = _gravityEffectCurve.Evaluate(_carPhysics.transform.position.y);
    }

    #endregion
}
