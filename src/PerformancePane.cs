using UnityEngine;

/// <summary>
/// One performance stat in the car workshop: its meter, and the price of the next point on the buy
/// button, or the maxed-out label once the stat is full.
/// </summary>
public class PerformancePane : MonoBehaviour
{
    [SerializeField]
    private UpgradeMeter _meter;

    [SerializeField]
    private GameObject _buyButton;

    [SerializeField]
    private Price _price;

    [SerializeField]
    private GameObject _maxedOutLabel;

    public UpgradeMeter Meter
    {
        get
        {
            return _meter;
        }
    }

    public void SetPrice(int coins)
    {
        _buyButton.SetActive(true);
        _maxedOutLabel.SetActive(false);
        _price.Set(coins, 0);
    }

    public void SetMaxedOut()
    {
        _buyButton.SetActive(false);
        _maxedOutLabel.SetActive(true);
    }
}
