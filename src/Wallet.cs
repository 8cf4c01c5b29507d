/*
 * Wraps the Unibill virtual currencies coins and gems, whose balances the Coins and Gems
 * properties read live. Archive records the balances it saves. When the biller becomes ready,
 * balances below those recorded amounts are topped back up. Credits are logged to GameStats.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Wallet : ScriptableObject, IArchivable
{
	[SerializeField] private GameStats _gameStats;
    private int _archivedCoins;
    private int _archivedGems;


    public int Coins { get { return (int) Unibiller.GetCurrencyBalance("coins"); } }
    public int Gems { get { return (int) Unibiller.GetCurrencyBalance("gems"); } }



    private void OnEnable()
	{
        Unibiller.onBillerReady += UnibillerOnOnBillerReady;
	}

    private void UnibillerOnOnBillerReady(UnibillState unibillState)
    {
        Debug.Log(string.Format("Archived coins: {0}, unibiller coins: {1}", _archivedCoins, Coins));

        // Balances are only raised, never lowered: archived 120 coins against a balance of 100
        // credits 20 through AddCoins, which also logs 20 as earned.
        if (_archivedCoins > Coins)
        {
            AddCoins(_archivedCoins - Coins);
        }
        if (_archivedGems > Gems)
        {
            AddGems(_archivedGems - Gems);
        }
    }

    private void OnDisable()
	{
        Unibiller.onBillerReady -= UnibillerOnOnBillerReady;
	}

	public void AddCoins(int coinsToAdd)
	{
        if(coinsToAdd <= 0)
            return;

        Unibiller.CreditBalance("coins", coinsToAdd);

		_gameStats.LogEvent(Statistic.CoinsEarned, coinsToAdd);
	}

	public void AddGems(int gemsToAdd)
	{
        if (gemsToAdd <= 0)
            return;

        Unibiller.CreditBalance("gems", gemsToAdd);

		_gameStats.LogEvent(Statistic.GemsEarned, gemsToAdd);
	}

	public bool WithdrawCoins(int coinsToWithdraw)
	{
        // Rejects zero, negative or unaffordable amounts without calling the biller; otherwise the
        // result of DebitBalance is returned.
        if (coinsToWithdraw <= 0 || Coins < coinsToWithdraw)
            return false;

        var success = Unibiller.DebitBalance("coins", coinsToWithdraw);
	    return success;
	}

	public bool WithdrawGems(int gemsToWithdraw)
	{
        if (gemsToWithdraw <= 0 || Gems < gemsToWithdraw)
            return false;

        var success = Unibiller.DebitBalance("gems", gemsToWithdraw);
        return success;
    }

	public bool HasFunds(int coins, int gems)
	{
		return Coins >= coins && Gems >= gems;
	}

	public void Reset()
	{
	    // Empties both currencies; a zero balance makes the withdraw return false and changes
	    // nothing.
	    WithdrawCoins(Coins);
        WithdrawGems(Gems);
	}

	public override string ToString()
	{
		return
			string.Format(
				"Wallet contains <color=#ffb612>{0}</color> coins, <color=#00a1de>{1}</color> gems ({2})",
				Coins,
				Gems,
				GetInstanceID());
	}

	public void Archive(Archive archive)
    {
        var coins = Coins;
        var gems = Gems;
	    // The fields record whatever the locals hold after Add, which may be values the archive
	    // supplied rather than the live balances.
	    archive.Add(ref coins);
	    archive.Add(ref gems);
        _archivedCoins = coins;
        _archivedGems = gems;

        Debug.Log(string.Format("Archived {0} coins, available coins: {1}", coins, Coins));
    }
}
