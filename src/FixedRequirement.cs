/*
 * Requirement that ignores both objects and returns a serialized flag, so an action is always
 * allowed or always blocked.
 */
using UnityEngine;

public class FixedRequirement : BaseRequirement
{
    #region Fields

    [SerializeField] private bool _requirementIsMet;

    #endregion

    #region Methods

    public override bool IsMet(GameObject sourceObject, GameObject targetObject)
    {
        return _requirementIsMet;
    }

    #endregion
}
