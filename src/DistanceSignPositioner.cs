/*
 * Places a sign at the x given by the best distance travelled this launch and shows that value on
 * it. With no distance yet, the sign is hidden. Start positions it once, and PositionDistanceSign
 * can be called again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceSignPositioner : MonoBehaviour
{
    [SerializeField] private GameState _gameState;
    [SerializeField] private GameObject _signObject;
    [SerializeField] private Text _distanceText;

    private void Start()
    {
        PositionDistanceSign();
    }

    public void PositionDistanceSign()
    {
        var distance = _gameState.GameStats.GetStatisticEntry(Statistic.DistanceTravelled, Timeframe.InLaunch).Max;
        if (distance > 0)
        {
            _signObject.SetActive(true);
            _distanceText.text = string.Format("{0}", distance);
            transform.SetPositionX(distance);
        }
        else
        {
            _signObject.SetActive(false);
        }
    }
}
