/*
 * Token that stops each non-null child token with the same destroy flag, then stops itself through
 * the base token.
 */
using System.Collections.Generic;

public class CompoundActionToken : ActionToken
{
    #region Fields

    public List<ActionToken> ActionTokens = new List<ActionToken>();

    #endregion

    #region Methods

    public override void StopAction(bool destroy = true)
    {
        for (int i = 0; i < ActionTokens.Count; i++)
        {
            if (ActionTokens[i] != null)
            {
                ActionTokens[i].StopAction(destroy);
            }
        }

        base.StopAction(destroy);
    }

    #endregion
}
