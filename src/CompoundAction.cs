/*
 * Runs a list of child actions against the same source and target, skipping null entries with an
 * error log.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompoundAction : BaseAction
{
    #region Objects and Components

    [SerializeField] private List<BaseAction> _actions;

    #endregion

    #region Methods

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        for (int i = 0; i < _actions.Count; i++)
        {
            if (_actions[i] != null)
            {
                // Each child goes through its own PerformAction, so that child's requirements are
                // checked again here.
                _actions[i].PerformAction(sourceGameObject, targetGameObject);
            }
            else
            {
                Debug.LogError(string.Format("Action {0} is null", i), this);
            }
        }
    }

    public override ActionToken PerformCheckedActionWithToken(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var tokens = new List<ActionToken>(_actions.Count);

        for (int i = 0; i < _actions.Count; i++)
        {
            if (_actions[i] != null)
            {
                // The token path calls the child's checked method directly, skipping that child's
                // own requirements, unlike the plain path above.
                var token = _actions[i].PerformCheckedActionWithToken(sourceGameObject, targetGameObject);
                tokens.Add(token);
            }
            else
            {
                Debug.LogError(string.Format("Action {0} is null", i), this);
            }
        }

        // The compound token keeps every child token so stopping it stops them all; it sits under
        // the target like a default token.
        var compoundToken = CreateToken<CompoundActionToken>(targetGameObject.transform);
        compoundToken.ActionTokens = tokens;
        compoundToken.name = "CompoundToken";
        return compoundToken;
    }

    #endregion
}
