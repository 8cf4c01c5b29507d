/*
 * Bounces the target's CarPhysics with a serialized response, either scaled by the car's own
 * properties or not, then adds a fixed impulse; targets without CarPhysics only log a warning.
 */
using UnityEngine;

public class BounceAction : BaseAction
{
    #region Fields

    [SerializeField] private BounceResponse _response;
    /// <summary>
    /// Defaults to one unit straight up and is applied after whichever bounce variant runs.
    /// </summary>
    [SerializeField] private Vector3 _explosionImpulse = Vector3.up;
    [SerializeField] private bool _useCarPropertiesForBounce = true;

    #endregion

    #region Methods

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var carPhysics = targetGameObject.GetComponent<CarPhysics>();

        if (carPhysics != null)
        {
            if (_useCarPropertiesForBounce)
            {
                carPhysics.BounceWithCarProperties(_response);
            }
            else
            {
                carPhysics.Bounce(_response);
            }

            carPhysics.ApplyImpulse(_explosionImpulse);
        }
        else
        {
            Debug.LogWarning(
                string.Format("'{0}' is trying to bounce a thing ({1}) without CarPhysics component",
                    sourceGameObject.name, targetGameObject.name), targetGameObject);
        }
    }

    #endregion
}
