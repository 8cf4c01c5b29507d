using UnityEngine;
using System.Collections;

/// <summary>
/// A BounceHumdinger applies an initial bounce on activation and can be invoked to bounce off caravans - the first bounce is perfectly timed gives additional thrust
/// </summary>

public class BounceHumdinger : BaseHumdinger
{
    /// <summary>
    /// Invoked when the "perfect bounce" is awarded for landing perfectly on fixture
    /// </summary>
    [SerializeField]
    private BaseAction _perfectBounceAction;

    /// <summary>
    /// Invoked when the bounce is regular
    /// </summary>
    [SerializeField]
    private BaseAction _airBounceAction;

    /// <summary>
    /// The response to use when car does not land perfectly on the fixture
    /// </summary>
    [Header("Regular bounce")]
    [SerializeField]
    private BounceResponse _bounceResponse;

    /// <summary>
    /// The impulse to use when car does not land perfectly on the fixture
    /// </summary>
    [SerializeField]
    private Vector3 _impulse;

    /// <summary>
    /// The response to use when car lands perfectly on the fixture
    /// </summary>
    [Header("Bonus bounce")]
    [SerializeField]
    private BounceResponse _bonusBounceResponse;

    /// <summary>
    /// The impulse to use when car lands perfectly on the fixture
    /// </summary>
    [SerializeField]
    private Vector3 _bonusImpulse;

    /// <summary>
    /// Acceptable time for how quickly the car needs to land to be considered "perfect"
    /// </summary>
    [Header("Bounce settings")]
    [SerializeField]
    private float _perfectBounceTolerance = 0.2f;

    /// <summary>
    /// Time car waits to see if car has hit floor "perfectly" before defaulting to regular bounce
    /// </summary>
    [SerializeField]
    private float _perfectPreBounceTolerance = 0.1f;

    #region Private properties

    /// <summary>
    /// Checks whether car is bouncing perfectly
    /// </summary>
    private bool IsPerfectBounce
    {
        get
        {
            float time = Time.time - _carPhysics.LastBounceTime;

            return time <= _perfectBounceTolerance && _carPhysics.Velocity.y > 0.0f;
        }
    }

    #endregion

    #region HumdingerBase

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();
        _carHealth.Invincible = true;

        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
        StopAllCoroutines();

        if (IsPerfectBounce)
        {
            ApplyPerfectBounce();
        }
        else
        {
            StartCoroutine(BounceCheckRoutine());
        }
    }

    #endregion

    #region Private methods

    private IEnumerator BounceCheckRoutine()
    {
        float endTime = Time.time + _perfectPreBounceTolerance;
        while (Time.time <= endTime)
        {
            if (IsPerfectBounce)
            {
                ApplyPerfectBounce();
                yield break;
            }

            yield return null;
        }

        ApplyRegularBounce();
    }

    private void ApplyRegularBounce()
    {
        _carPhysics.Bounce(_bounceResponse);
        _carPhysics.ApplyImpulse(_impulse);
        PerformAction(_airBounceAction);
        _carHealth.Invincible = false;
    }

    private void ApplyPerfectBounce()
    {
        _carPhysics.Bounce(_bonusBounceResponse);
        _carPhysics.ApplyImpulse(_bonusImpulse);
        PerformAction(_perfectBounceAction);
        _carHealth.Invincible = false;
    }
   #endregion
}
