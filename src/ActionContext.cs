/*
 * Holds the object that actions affect and forwards each action request to the BaseAction, pairing
 * the caller's source object with that stored target.
 */
using UnityEngine;

public class ActionContext : MonoBehaviour, IActionContext
{
    #region Fields

    [SerializeField] private GameObject _targetGameObject;

    #endregion

    #region Properties

    public GameObject TargetObject
    {
        get { return _targetGameObject; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Runs when the component is reset in the editor; an unset target falls back to this
    /// component's own object.
    /// </summary>
    private void Reset()
    {
        if (_targetGameObject == null)
        {
            _targetGameObject = this.gameObject;
        }
    }

    public void PerformAction(BaseAction action, GameObject sourceGameObject)
    {
        action.PerformAction(sourceGameObject, _targetGameObject);
    }

    public ActionToken PerformActionWithToken(BaseAction action,
        GameObject sourceGameObject)
    {
        return action.PerformActionWithToken(sourceGameObject,
            _targetGameObject);
    }

    #endregion
}
