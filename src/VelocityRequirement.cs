/*
 * Met only when the target's CarPhysics vertical velocity is zero or downward; a target without
 * CarPhysics fails the check with a logged warning.
 */
using UnityEngine;

public class VelocityRequirement : BaseRequirement
{
    #region Methods

    public override bool IsMet(GameObject sourceObject, GameObject targetObject)
    {
        var carPhysics = targetObject.GetComponent<CarPhysics>();

        if (carPhysics != null)
        {
            return carPhysics.Velocity.y <= 0f;
        }
        else
        {
            Debug.LogWarning(
                string.Format("Trying to meet velocity requirement from {0} on {1}, but {1} has no carPhysics component",
                sourceObject.name, targetObject.name), targetObject);
            return false;
        }
    }

    #endregion
}
