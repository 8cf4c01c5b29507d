/*
 * Marks a running action so it can be stopped later; stopping hands the token back to its Action
 * once, then optionally destroys the token's object.
 */
using UnityEngine;

public class ActionToken : MonoBehaviour
{
    #region Fields

    private GameObject _targetGameObject;
    /// <summary>
    /// Lets Action.StopAction run at most once per enable; OnEnable clears it, and
    /// OnApplicationQuit sets it so disabling at quit does not stop the action.
    /// </summary>
    private bool _isStopped;

    #endregion

    #region Properties

    public BaseAction Action { get; set; }

    #endregion

    #region Methods

    public virtual void StopAction(bool destroy = true)
    {
        if (_isStopped)
        {
            return;
        }

        _isStopped = true;
        Action.StopAction(this);

        if (destroy)
        {
            Destroy(gameObject);
        }
    }

    private void OnApplicationQuit()
    {
        _isStopped = true;
    }

    private void OnEnable()
    {
        _isStopped = false;
    }

    private void OnDisable()
    {
        StopAction(false);
    }

    public bool IsFromAction(BaseAction action)
    {
        return action == this.Action;
    }

    #endregion
}
