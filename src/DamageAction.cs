/*
 * Damages the target's CarHealth by a serialized amount; a target without CarHealth only gets a
 * warning naming the source and target.
 */
using UnityEngine;

public class DamageAction : BaseAction
{
    #region Fields

    /// <summary>
    /// Passed unchanged to DamageCar on every hit.
    /// </summary>
    [SerializeField]
    private int _damageAmount;

    #endregion

    #region Methods

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var carHealth = targetGameObject.GetComponent<CarHealth>();

        if (carHealth != null)
        {
            carHealth.DamageCar(_damageAmount);
        }
        else
        {
            Debug.LogWarning(
                string.Format("'{0}' is trying to damage a thing ({1}) without CarHealth component",
                    sourceGameObject.name, targetGameObject.name), targetGameObject);
        }
    }

    #endregion
}
