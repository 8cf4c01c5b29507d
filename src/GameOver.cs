/*
 * Runs the end-of-launch screen. It chooses between a last-hope offer, a completed-challenge panel
 * and the results panel, then tallies the launch statistics, credits coins and animates the
 * numbers in stages. The challenge-panel path reaches Show only through ChallengePanelClosed.
 * TallyRoutine fills the display fields that CancelTallyRoutine later uses to snap every text to
 * its final value, and both end in TallyFinished. Coin doubling is credited at most once per
 * showing, guarded by _hasDoubledCoins, which StartTallyRoutine resets.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;

public class GameOver : MonoBehaviour
{
    public event Action<int> GameOverDistanceReached;
    public event Action<int> GameOverCaravansCrushed;
    
    private const float _minWaitTime = 0.1f;
    private const float _shortWaitTime = 0.3f;
    private const float _longWaitTime = 0.45f;
    
    public bool HasTallied {get; private set;}
    
    [SerializeField] GameState _gameState;
    [SerializeField] ChallengePanel _challengePanel;
    [SerializeField] LastHopePanel _lastHopePanel;
    [SerializeField] AnimatedNumberTextLocalizer _caravanText;
    [SerializeField] AnimatedNumberTextLocalizer _distanceText;
    [SerializeField] AnimatedNumberTextLocalizer _totalRewardText;
    [SerializeField] AnimatedNumberTextLocalizer _totalGemsRewardText;
    [SerializeField] GameObject _coinDoublerRewardedVideoPanel;
    
    [SerializeField] UnityEvent _onRetry;
    [SerializeField] UnityEvent _onWorkshop;
    [SerializeField] UnityEvent _onTallied;
    
    private readonly WaitForSeconds _shortWait = new WaitForSeconds(0.4f);
    private readonly WaitForSeconds _longWait = new WaitForSeconds(0.55f);
    private readonly WaitForSeconds _longerWait = new WaitForSeconds(1.1f);
    private readonly int _hasCoinDoublerBool = Animator.StringToHash("HasCoinDoubler");
    private readonly int _hasTalliedBool = Animator.StringToHash("HasTallied");
    
    private PanelTransition _panelTransition;
    private Animator _animator;
    private bool _isShowingChallengePanel;
    private bool _hasDoubledCoins;

    private int _displayCaravansBlown;
    private int _displayDistance;
    private int _displayCoinReward;
    private int _displayGemReward;
    
    private IEnumerator _tallyRoutine;

    private void Awake()
    {
        _panelTransition = GetComponent<PanelTransition>();
        _animator = _panelTransition.GetComponent<Animator>();
    }

    public void HandleGameOver() {
        var distance = _gameState.GameStats.GetStatisticEntry(Statistic.DistanceTravelled, Timeframe.InLaunch);
        // CanOfferLastHope runs first and uses up the offer whenever it returns true, even if the
        // distance or tutorial check then fails. A distance of exactly 200 does not qualify.
        if(_gameState.CanOfferLastHope() && distance.Value > 200 && InGameTutorialManager.IsInitialTutorialCompleted()) {
            _lastHopePanel.Show();
        } else if(_gameState.CheckChallengeCompletion()) {
            _isShowingChallengePanel = true;
            _challengePanel.Open();
        } else {
            // The challenge number is padded to four digits, so challenge 7 produces the suffix
            // 0007.
            EventTracker.Emit("Game:ChallengeNotCompleted", _gameState.CurrentChallengeNumber);
            EventTracker.Emit("ChallangeAttempts:Challenge" + _gameState.CurrentChallengeNumber.ToString("0000"));
            Show();
        }
    }

    public void ChallengePanelClosed() {
        if(_isShowingChallengePanel) {
            _isShowingChallengePanel = false;
            Show();
        }
    }

    public void Hide()
    {
        CancelTallyRoutine();
        _panelTransition.Hide();
        // Cleared after the cancel above, which had set it to true.
        HasTallied = false;
    }

    /// <summary>
    /// Stops the animation and shows final values from the last tally, which are zero if no tally
    /// has run. It also marks the tally finished, so the tallied event fires here too.
    /// </summary>
    public void CancelTallyRoutine() {
        if(_tallyRoutine != null) {
            StopCoroutine(_tallyRoutine);
        }
        
        _caravanText.StopAnimation();
        _distanceText.StopAnimation();
        _totalRewardText.StopAnimation();
        _totalGemsRewardText.StopAnimation();
        
        _caravanText.Format(_displayCaravansBlown);
        _distanceText.Format(_displayDistance);
        // The doubled total is shown only when the player owns the doubler or has already doubled
        // in this showing.
        _totalRewardText.Format(IsEntitledToDoubleCoins() ? _displayCoinReward * 2 : _displayCoinReward);
        _totalGemsRewardText.Format(_displayGemReward);
        TallyFinished();
    }

    public void Closed(bool retry)
    {
        Hide();
        // In-launch statistics are cleared only after the hidden panel has stopped reading them.
        _gameState.Landed();
        
        if(retry) {
            EventTracker.Emit("Game:Retry");
            _onRetry.Invoke();
        } else {
            _onWorkshop.Invoke();
        }
    }

    public void DoubleCoins() {
        if(!_hasDoubledCoins) {
            // Cancelling first snaps the total to the single reward, because _hasDoubledCoins is
            // still false, and the doubler routine then animates it from single to double.
            CancelTallyRoutine();
            StartCoroutine(CoinDoublerRoutine());
            AddCoinDoublerReward();
        } else {
            Debug.LogWarning("Tried to double coins while coins were already doubled");
        }
    }

    private void Show()
    {
        _panelTransition.Show();
        StartTallyRoutine();
    }

    void StartTallyRoutine() {
        _animator.SetBool(_hasCoinDoublerBool, false);
        _animator.SetBool(_hasTalliedBool, false);
        _hasDoubledCoins = false;
        _tallyRoutine = TallyRoutine();
        StartCoroutine(_tallyRoutine);
    }

    IEnumerator TallyRoutine() {
        HasTallied = false;
        
        _displayDistance = _gameState.GameStats.GetStatistic(Statistic.DistanceTravelled, Timeframe.InLaunch);
        _displayCaravansBlown = _gameState.GameStats.GetStatistic(Statistic.CaravanBlown, Timeframe.InLaunch);
        // For example, a distance of 700 gives 20 coins and 1000 gives 28.57, which rounds to 29.
        var distanceReward = Mathf.RoundToInt(_displayDistance / 35f);
        var coinsEarned = _gameState.GameStats.GetStatistic(Statistic.CoinsEarned, Timeframe.InLaunch);
        _displayGemReward = _gameState.GameStats.GetStatistic(Statistic.GemsEarned, Timeframe.InLaunch);
        _displayCoinReward = distanceReward + coinsEarned;
        
        EventTracker.Emit("Game:Distance", _displayDistance);
        EventTracker.Emit("Game:CaravansCrushed", _displayCaravansBlown);
        EventTracker.Emit("Game:CoinsEarned", _displayCoinReward);
        EventTracker.Emit("Game:GemsEarned", _displayGemReward);

        if(GameOverCaravansCrushed != null) {
            GameOverCaravansCrushed(_displayCaravansBlown);
        }

        if(GameOverDistanceReached != null) {
            GameOverDistanceReached(_displayDistance);
        }
        
        // Only the distance part is credited here. The doubler credits the whole display reward a
        // second time.
        _gameState.Wallet.AddCoins(distanceReward);
        if(IsEntitledToDoubleCoins()) {
            AddCoinDoublerReward();
        }
        
        _caravanText.Format(0);
        _distanceText.Format(0);
        _totalRewardText.Format(0);
        _totalGemsRewardText.Format(0);
        
        yield return _shortWait;
        
        _caravanText.FormatIntAnimated(_displayCaravansBlown, 0, _shortWaitTime);

        yield return _shortWait;

        // The total first counts up to the coins collected in flight, then continues from there to
        // include the distance reward.
        _totalRewardText.FormatIntAnimated(coinsEarned, 0, _longWaitTime);
        
        yield return _longerWait;

        _distanceText.FormatIntAnimated(_displayDistance, 0, _shortWaitTime);
        
        yield return _shortWait;

        _totalRewardText.FormatIntAnimated(_displayCoinReward, coinsEarned, _longWaitTime);
        
        yield return _longerWait;
        // Waits for the doubling animation to finish before the gems count starts.
        if(IsEntitledToDoubleCoins()) {
            yield return StartCoroutine(CoinDoublerRoutine());
        }
        
        _totalGemsRewardText.FormatIntAnimated(_displayGemReward, 0, _shortWaitTime);
        
        yield return _shortWait;
        
        TallyFinished();
    }

    /// <summary>
    /// The guard keeps a purchased doubler and a manual doubling from both crediting the same
    /// showing.
    /// </summary>
    void AddCoinDoublerReward() {
        if(_hasDoubledCoins) {
            return;
        }
        _gameState.Wallet.AddCoins(_displayCoinReward);
        _hasDoubledCoins = true;
    }
    
    /// <summary>
    /// Including _hasDoubledCoins makes a manual doubling show the doubled total the same way an
    /// owned doubler does.
    /// </summary>
    bool IsEntitledToDoubleCoins() {
        return _gameState.HasCoinDoubler || _hasDoubledCoins;
    }

    IEnumerator CoinDoublerRoutine() {
        _panelTransition.GetComponent<Animator>().SetBool(_hasCoinDoublerBool, true);
        yield return _longWait;
        _totalRewardText.FormatIntAnimated(_displayCoinReward * 2, _displayCoinReward, _longWaitTime);
        yield return _longerWait;
    }

    /// <summary>
    /// Sets the animator flag before raising the tallied event.
    /// </summary>
    void TallyFinished() {
        HasTallied = true;
            _animator.SetBool(_hasTalliedBool, HasTallied);
        _onTallied.Invoke();
    }
}
