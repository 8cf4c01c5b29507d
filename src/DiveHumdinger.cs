using UnityEngine;

/// <summary>
/// The DiveHumdinger is fairly straight-foeward in that it provides the ability to explode on command after jump - it forgoes the normal 1 time requirement of a humdinger
/// and is instead on for the duration of a jump
/// </summary>
public class DiveHumdinger : BaseHumdinger
{
    /// <summary>
    /// Invoked when dive is successful
    /// </summary>
    [SerializeField]
    private BaseAction _successfulDiveAction;

    /// <summary>
    /// Applied on initialization of Humdinger
    /// </summary>
    [Header("Dive settings")]
    [SerializeField]
    private BounceResponse _response;

    /// <summary>
    /// Applied on init
    /// </summary>
    [SerializeField]
    private Vector3 _impulse;

    private float? _diveStartTime;

    #region Unity methods

    private void Awake()
    {
        _deactivateOnPointerUp = false;
    }

    #endregion

    #region HumdingerBase

    protected override void OnHumdingerStart()
    {
        base.OnHumdingerStart();

        _carPhysics.Bounce(_response);
        _carPhysics.ApplyImpulse(_impulse);
        _carSpin.TransitionToSpinMode(CarSpinMode.AlignToHeading);
        _diveStartTime = Time.time;
    }

    public override void HandleCaravanCollision(GameObject caravan)
    {
        if (_diveStartTime != null)
        {
            PerformAction(_successfulDiveAction);
        }
        ResetDive();
        base.HandleCaravanCollision(caravan);
    }

    public override void HandleFloorCollision()
    {
        ResetDive();
        base.HandleFloorCollision();
    }

    #endregion

    #region Private methods

    private void ResetDive()
    {
        DeactivateHumdinger();
        _diveStartTime = null;
    }

    #endregion
}
