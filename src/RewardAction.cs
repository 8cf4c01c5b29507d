/*
 * Adds serialized coin and gem amounts to the wallet asset each time it runs, whatever the source
 * and target.
 */
using UnityEngine;

public class RewardAction : BaseAction
{
    #region Fields

    [SerializeField] private int _coinReward;
    [SerializeField] private int _gemsReward;
    [SerializeField] private Wallet _wallet;

    #endregion

    #region Methods

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        _wallet.AddCoins(_coinReward);
        _wallet.AddGems(_gemsReward);
    }

    #endregion
}
