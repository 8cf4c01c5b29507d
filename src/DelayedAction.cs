/*
 * Runs another action after a delay in seconds; the wait runs as a coroutine on the GameController
 * instance because a ScriptableObject cannot start one.
 */
using UnityEngine;
using System.Collections;

public class DelayedAction : BaseAction
{
    #region Fields
    [SerializeField] private BaseAction _nextAction;
    [SerializeField] private float _delay = 0.5f;
    #endregion

    #region Methods
    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        GameController.Instance.StartCoroutine(NextActionRoutine(sourceGameObject, targetGameObject));
    }

    IEnumerator NextActionRoutine(GameObject sourceGameObject, GameObject targetGameObject)
    {
        yield return new WaitForSeconds(_delay);
        // The next action's own requirements are checked only when the delay ends.
        _nextAction.PerformAction(sourceGameObject, targetGameObject);
    }
    #endregion
}
