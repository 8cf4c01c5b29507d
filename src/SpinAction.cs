/*
 * Gives the target's CarSpin a random spin speed scaled by a serialized factor; targets without
 * CarSpin are silently skipped.
 */
using UnityEngine;

public class SpinAction : BaseAction
{
    #region Fields

    [SerializeField] private float _spinScale;
    
    #endregion
    
    #region Methods
    
    void OnEnable()
    {
    }
    
    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var carSpin = targetGameObject.GetComponent<CarSpin>();

        if (carSpin != null)
        {
            carSpin.SetRandomSpinSpeed(_spinScale);
        }
    }
    #endregion
}
