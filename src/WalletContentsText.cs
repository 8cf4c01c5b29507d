/*
 * Every frame writes the wallet's current coin and gem balances into two localized texts.
 */
using UnityEngine;


public class WalletContentsText : MonoBehaviour
{

    [SerializeField] private Wallet _wallet;
    [SerializeField] private TextLocalizer _coinsText;
    [SerializeField] private TextLocalizer _gemsText;
	private void Update()
	{
        _coinsText.Format(_wallet.Coins);
        _gemsText.Format(_wallet.Gems);
	}
}
