/*
 * Keeps an index into the game state's humdinger list. Start seeds the index from the equipped
 * humdinger. The arrow methods wrap the index around and load the new model onto the car through
 * the loader. Every change ends in ShowSelectedHumdinger, which refreshes the texts, price and buy
 * panel and, for a bought humdinger, writes the index back as the equipped one. Buying checks both
 * currencies before taking either.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Humdinger workshop screen: the arrows browse the humdingers, showing the selected one on the car
/// with its name, description and price. A bought humdinger becomes the equipped one once selected;
/// an unbought one can be bought with the wallet's coins and gems.
/// </summary>
public class HumdingerWorkshop : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private HumdingerLoader _humdingerLoader;

    [SerializeField]
    private StoreAlertPanel _storeAlertPanel;

    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private Text _descriptionText;

    [SerializeField]
    private Price _price;

    [Tooltip("Shown while the selected humdinger is not bought: its price and the buy button")]
    [SerializeField]
    private GameObject _buyPanel;

    private int _selectedIndex;

    public HumdingerProperties SelectedHumdinger
    {
        get
        {
            return _gameState.HumdingerProperties[_selectedIndex];
        }
    }

    private void Start()
    {
        _selectedIndex = _gameState.CurrentHumdingerIndex;
        ShowSelectedHumdinger();
    }

    public void SelectNextHumdinger()
    {
        SelectHumdinger(_selectedIndex + 1);
    }

    public void SelectPreviousHumdinger()
    {
        SelectHumdinger(_selectedIndex - 1);
    }

    public void BuySelectedHumdinger()
    {
        var humdinger = SelectedHumdinger;
        // Both costs are checked in one call, so no coins or gems are taken unless the wallet
        // covers both; otherwise the store alert opens and nothing changes.
        if (!_gameState.Wallet.HasFunds(humdinger.CoinCost, humdinger.GemCost))
        {
            _storeAlertPanel.Show();
            return;
        }

        _gameState.Wallet.WithdrawCoins(humdinger.CoinCost);
        _gameState.Wallet.WithdrawGems(humdinger.GemCost);
        humdinger.IsPurchased = true;
        // Redrawing right after marking it bought also makes it the equipped humdinger and hides
        // the buy panel.
        ShowSelectedHumdinger();
    }

    private void SelectHumdinger(int index)
    {
        var humdingerCount = _gameState.HumdingerProperties.Length;
        // Adding the count before the modulo keeps a step left from the first entry in range: with
        // 5 humdingers, SelectHumdinger(-1) gives (-1 + 5) % 5 = 4, and SelectHumdinger(5) gives
        // 0. This holds for any index down to minus the count, which covers the ±1 steps the
        // arrows make.
        _selectedIndex = (index + humdingerCount) % humdingerCount;
        _humdingerLoader.Load(SelectedHumdinger);
        ShowSelectedHumdinger();
    }

    private void ShowSelectedHumdinger()
    {
        var humdinger = SelectedHumdinger;
        if (humdinger.IsPurchased)
        {
            _gameState.CurrentHumdingerIndex = _selectedIndex;
        }

        _nameText.text = Localizer.Localize(humdinger.Name);
        _descriptionText.text = Localizer.Localize(humdinger.Description);
        _price.Set(humdinger.CoinCost, humdinger.GemCost);
        _buyPanel.SetActive(!humdinger.IsPurchased);
    }
}
