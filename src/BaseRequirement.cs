/*
 * Base requirement that is never met unless a subclass overrides IsMet.
 */
using UnityEngine;

public abstract class BaseRequirement : ScriptableObject
{
    #region Methods

    public virtual bool IsMet(GameObject sourceObject, GameObject targetObject)
    {
        return false;
    }

    #endregion
}
