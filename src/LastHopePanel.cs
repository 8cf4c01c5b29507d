using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LastHopePanel : MonoBehaviour
{
    #region Public fields and properties

    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private GameOver _gameOver;

    [SerializeField]
    private CarController _carController;

    [SerializeField]
    private CameraController _cameraController;

    [SerializeField]
    private PanelTransition _panelTransition;

    [SerializeField]
    private Button _buyLastHopeButton;

    [SerializeField]
    private StoreAlertPanel _storeAlertPanel;

    [SerializeField]
    private GameObject _caravanBlimpPrefab;

    [SerializeField]
    private Vector3 _blimpSpawnOffset;
    [SerializeField]
    private CaravanSpawner[] _spawnersToClear;

    [SerializeField]
    [Header("Price")]
    private Price _price;

    [SerializeField]
    private int _gemCost;

    [Header("Caravan falling tween")]
    [SerializeField]
    private GameObject _caravanPrefab;

    // --- members for callback synch ---
    private bool _boughtOffer;
    private bool _skipOffer;

    #endregion

    [Header("Caravan Fly \"Scene\" ")]
    [SerializeField]
    private float _caravanFlyDelay = 0.5f;
    [SerializeField]
    private float _caravanFlyDuration = 5.0f;
    [SerializeField]
    private float _cameraZoomDamping = 0.3f;

    [SerializeField]
    private int _coinCost = 100;

    [SerializeField]
    private float _caravanFallDuration = 0.8f;
    [SerializeField]
    private GoEaseType _caravanFallEase = GoEaseType.ExpoIn;

    #region Public methods

    /// <summary>
    /// Reveals the last hope panel in the ui - called by the game over once the car has stopped and the game is over
    /// </summary>
    public void Show()
    {
        _boughtOffer = false;
        _skipOffer = false;

        _panelTransition.Show();
        UpdateState();

        StartCoroutine(ShowCaravanRoutine());
    }

    /// <summary>
    /// Hides the last hope panel in the ui and the results slider - this is called after the start over button is called
    /// </summary>
    public void Hide()
    {
        _storeAlertPanel.Hide();
        _panelTransition.Hide();
    }

    /// <summary>
    /// Invoked by the UI button press - this method's main purpose is to check if the player has enough currency to purchase the last hope - if they do, the last hope is processed
    /// </summary>
    public void BuyLastHopeOffer()
    {
        bool hasEnoughCoins = _gameState.Wallet.Coins >= _coinCost;
        bool hasEnoughDiamonds = _gameState.Wallet.Gems >= _gemCost;
        bool canBeAfforded = hasEnoughCoins && hasEnoughDiamonds;

        if (!canBeAfforded)
        {
            _storeAlertPanel.Show();
            return;
        }

        if (_coinCost > 0)
        {
            _gameState.Wallet.WithdrawCoins(_coinCost);
        }

        if (_gemCost > 0)
        {
            _gameState.Wallet.WithdrawGems(_gemCost);
        }

        EventTracker.Emit("Game:LastHopeBought");
        _boughtOffer = true;
    }

    /// <summary>
    /// Invoked by the ui button press - this method skips the last hope and loads the game over / results panel
    /// </summary>
    public void Skip()
    {
        _skipOffer = true;
    }

    /// <summary>
    /// Grabs the latest value for wallet - called after dialog poping up with its own update value function
    /// </summary>
    public void UpdateState()
    {
        _price.Set(_coinCost, _gemCost);
    }

    #endregion

    #region Private methods

    private IEnumerator ShowCaravanRoutine()
    {
        // immediately clean up all instances
        for (int i = 0; i < _spawnersToClear.Length; i++)
        {
            _spawnersToClear[i].RemoveAllSpawns();
        }

        yield return new WaitForSeconds(_caravanFlyDelay);

        // spawn the draggon :)
        Vector3 spawnPos = _carController.transform.position + _blimpSpawnOffset;
        GameObject blimp = (GameObject)Instantiate(_caravanBlimpPrefab, spawnPos, Quaternion.identity);

        // zoom out a little bit
        var restoreTarget = _cameraController.TargetTransform;
        var smoothFollowYPosTime = _cameraController.SmoothFollowYPosTime;
        var smoothFollowXPosTime = _cameraController.SmoothFollowXPosTime;

        _cameraController.SmoothFollowXPosTime = float.PositiveInfinity;  // don't follow x
        _cameraController.SmoothFollowYPosTime = _cameraZoomDamping;  // elastic zoom
        _cameraController.SetTargetSmoothly(blimp.transform);

        float endTime = Time.time + _caravanFlyDuration;
        while (Time.time < endTime && !_boughtOffer && !_skipOffer)
            yield return null;

        // cleanup
        _cameraController.SetTargetSmoothly(restoreTarget);
        _cameraController.SmoothFollowXPosTime = smoothFollowXPosTime;
        _cameraController.SmoothFollowYPosTime = smoothFollowYPosTime;

        Hide();
        Destroy(blimp);

        if (_boughtOffer)
        {
            StartCoroutine(DropCaravanRoutine(blimp.transform.position));
        }
        else
        {
            _gameOver.HandleGameOver();
        }
    }

    private IEnumerator DropCaravanRoutine(Vector3 startPos)
    {
        // calculate end position -- note: x position is the same
        Vector3 endPos = startPos;
        endPos.y = _carController.transform.position.y;

        // spawn falling caravan
        GameObject caravan = (GameObject)Instantiate(_caravanPrefab, startPos, Quaternion.identity);

        yield return null;

        // tween it down - easeExpo should give the classy accelerating fall effect
        var drop = caravan.transform.positionTo(_caravanFallDuration, endPos);
        drop.easeType = _caravanFallEase;

        yield return StartCoroutine(drop.waitForCompletion());

        // cleanup and fire the restart animation on the player
        Destroy(caravan);
        _carController.LastHopeLaunch();
    }

    #endregion
}
