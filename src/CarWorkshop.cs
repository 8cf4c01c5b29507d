/*
 * Runs the car workshop screen from GameState. _selectedIndex picks an entry of
 * GameState.CarProperties, starting at CurrentCarIndex. Every change of selection, and every
 * purchase, ends in ShowSelectedCar, which refreshes the name, weight class, price, both panels
 * and the performance panes. The arrow methods wrap around the car list and also ask _carLoader to
 * load the newly selected car. A purchase takes coins and gems from GameState's wallet, and a
 * purchased car becomes GameState's current car as soon as it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Car workshop screen: the arrows browse the cars, showing the selected one with its name, price,
/// weight class and performance. A bought car becomes the current car once selected; an unbought
/// one can be bought with the wallet's coins and gems.
/// </summary>
public class CarWorkshop : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private CarResourceLoader _carLoader;

    [SerializeField]
    private StoreAlertPanel _storeAlertPanel;

    [SerializeField]
    private PerformancePointCosts _pointCosts;

    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private WeightClass _weightClass;

    [SerializeField]
    private Price _price;

    [Tooltip("Shown while the selected car is not bought: its price and the buy button")]
    [SerializeField]
    private GameObject _buyPanel;

    [Tooltip("Shown once the selected car is bought: the upgrade buttons")]
    [SerializeField]
    private GameObject _upgradePanel;

    [Tooltip("One per Performance, in its order")]
    [SerializeField]
    private PerformancePane[] _performancePanes;

    /// <summary>
    /// Index into _gameState.CarProperties. SelectCar keeps it between 0 and the car count minus
    /// one; Start sets it from CurrentCarIndex.
    /// </summary>
    private int _selectedIndex;

    public CarProperties SelectedCar
    {
        get
        {
            // Reads the array on every access, so it always reflects the current _selectedIndex.
            return _gameState.CarProperties[_selectedIndex];
        }
    }

    private void Start()
    {
        // Start shows the car without calling _carLoader.Load; only SelectCar does that.
        _selectedIndex = _gameState.CurrentCarIndex;
        ShowSelectedCar();
    }

    public void SelectNextCar()
    {
        // The index may run one past the last car here; SelectCar wraps it back to 0.
        SelectCar(_selectedIndex + 1);
    }

    public void SelectPreviousCar()
    {
        // From the first car this asks for -1, which SelectCar wraps to the last car.
        SelectCar(_selectedIndex - 1);
    }

    public void BuySelectedCar()
    {
        var car = SelectedCar;
        // Both costs are checked together, so if either coins or gems fall short, nothing is
        // withdrawn and only the store alert is shown.
        if (!_gameState.Wallet.HasFunds(car.CoinCost, car.GemCost))
        {
            _storeAlertPanel.Show();
            return;
        }

        // Funds were already confirmed above, so both withdrawals happen together or not at all.
        _gameState.Wallet.WithdrawCoins(car.CoinCost);
        _gameState.Wallet.WithdrawGems(car.GemCost);
        car.IsPurchased = true;
        // Re-showing a car that is now purchased makes it the current car and swaps the buy panel
        // for the upgrade panel.
        ShowSelectedCar();
    }

    public void ResetPerformancePanes()
    {
        var car = SelectedCar;
        // Pane i shows the Performance whose value is i, so the panes must follow the enum's
        // order, as the tooltip on _performancePanes asks.
        for (int i = 0; i < _performancePanes.Length; i++)
        {
            var performance = car.Get((Performance)i);
            var pane = _performancePanes[i];
            pane.Meter.Maximum = performance.Maximum;
            pane.Meter.Current = performance.Current;

            // A pane below its maximum shows a price; a pane at or above its maximum is shown as
            // maxed out.
            if (performance.Current < performance.Maximum)
            {
                pane.SetPrice(_pointCosts.GetPointCost(car.CurrentPerformance));
            }
            else
            {
                pane.SetMaxedOut();
            }
        }
    }

    private void SelectCar(int index)
    {
        var carCount = _gameState.CarProperties.Length;
        // The car count is added before the modulo so that -1 wraps. With 3 cars: -1 → (−1+3)%3 =
        // 2, and 3 → 6%3 = 0. This needs at least one car, since a count of 0 divides by zero.
        _selectedIndex = (index + carCount) % carCount;
        _carLoader.Load(SelectedCar);
        ShowSelectedCar();
    }

    private void ShowSelectedCar()
    {
        var car = SelectedCar;
        // Only a purchased car becomes the current one. Browsing onto an unbought car leaves
        // GameState's current car as it was.
        if (car.IsPurchased)
        {
            _gameState.CurrentCarIndex = _selectedIndex;
        }

        _nameText.text = Localizer.Localize(car.Name);
        _weightClass.Set(car.Weight);
        _price.Set(car.CoinCost, car.GemCost);
        _buyPanel.SetActive(!car.IsPurchased);
        _upgradePanel.SetActive(car.IsPurchased);
        ResetPerformancePanes();
    }
}
