/*
 * Base for data assets that act from a source object on a target: both public entry points first
 * check every serialized requirement, then call the overridable checked variants. By default the
 * token path runs the checked action and parents a new ActionToken object under the target, so the
 * effect can later be stopped through StopAction, which does nothing here.
 */
using UnityEngine;

public class BaseAction : ScriptableObject
{
    #region Objects and Components

    [SerializeField] private BaseRequirement[] _requirements;

    #endregion

    #region Methods

    public void PerformAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        if (MeetsRequirement(sourceGameObject, targetGameObject))
        {
            PerformCheckedAction(sourceGameObject, targetGameObject);
        }
    }

    public ActionToken PerformActionWithToken(GameObject sourceGameObject, GameObject targetGameObject)
    {
        if (MeetsRequirement(sourceGameObject, targetGameObject))
        {
            return PerformCheckedActionWithToken(sourceGameObject, targetGameObject);
        }
        else
        {
            // A failed requirement yields null, so callers of the token path must handle a missing
            // token.
            return null;
        }
    }

    public virtual void StopAction(ActionToken token)
    {
    }

    public virtual ActionToken CreateToken(Transform parent)
    {
        return CreateToken<ActionToken>(parent);
    }

    /// <summary>
    /// Builds a fresh object named ActionToken under the parent, keeping its local transform, and
    /// links the token back to this action so StopAction can reach it.
    /// </summary>
    public T CreateToken<T>(Transform parent) where T : ActionToken
    {
        GameObject go = new GameObject("ActionToken");
        go.transform.SetParent(parent, false);
        var token = go.AddComponent<T>();
        token.Action = this;
        return token;
    }

    public virtual void PerformCheckedAction(GameObject sourceGameObject,
        GameObject targetGameObject)
    {
    }

    public virtual ActionToken PerformCheckedActionWithToken(
        GameObject sourceGameObject, GameObject targetGameObject)
    {
        PerformCheckedAction(sourceGameObject, targetGameObject);
        return CreateToken(targetGameObject.transform);
    }

    private bool MeetsRequirement(GameObject sourceGameObject, GameObject targetGameObject)
    {
        // A null array counts as met after logging; an empty array also passes because the loop
        // never runs.
        if (_requirements == null)
        {
            Debug.Log("Requirements was (unexpectedly) null", this);
            return true;
        }

        for (int i = 0; i < _requirements.Length; i++)
        {
            // Stops at the first unmet requirement, so later requirements are not evaluated.
            if (!_requirements[i].IsMet(sourceGameObject, targetGameObject))
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}
