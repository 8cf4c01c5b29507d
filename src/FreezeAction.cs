/*
 * Asks the GameController to freeze time for a serialized duration, defaulting to 0.1, regardless
 * of source or target.
 */
using UnityEngine;

public class FreezeAction : BaseAction
{
    #region Objects and Components

    [SerializeField] private float _freezeTime = 0.1f;
	
	#endregion
	
	#region Methods

	public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
	{
		GameController.Instance.FreezeTime(_freezeTime);
    }
	#endregion
}
