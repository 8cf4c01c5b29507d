/*
 * ScriptableObject that holds the persistent player state: wallet, statistics, challenges, the car
 * and humdinger property arrays, and the selected indices, all read and written through Archive.
 * Launched and Landed bracket each launch by clearing the in-launch statistics.
 * CheckChallengeCompletion advances the challenge and clears the challenge-scoped statistics once
 * the current challenge is met. The last-hope flag is not part of the archive.
 */
using UnityEngine;

public class GameState : ScriptableObject, IArchivable
{
    [SerializeField]
    private Wallet _wallet;

    public Wallet Wallet { get { return _wallet; } }
    
    [SerializeField]
    private GameStats _gameStats;

    public GameStats GameStats { get { return _gameStats; } }
    
    [SerializeField]
    private Challenges _challenges;

    public Challenges Challenges { get { return _challenges; } }
    
    [SerializeField]
    private CarProperties[] _carProperties;

    public CarProperties[] CarProperties { get { return _carProperties; } }
    
    [SerializeField]
    private HumdingerProperties[] _humdingerProperties;

    public HumdingerProperties[] HumdingerProperties { get { return _humdingerProperties; } }

    private int _currentCarIndex = 0;
    public int CurrentCarIndex
    {
        get {return _currentCarIndex; }
        set {_currentCarIndex = value; }
    }

    private int _currentHumdingerIndex = 3;
    public int CurrentHumdingerIndex
    {
        get {return _currentHumdingerIndex; }
        set {_currentHumdingerIndex = value; }
    }
    
    private bool _isFirstRun = true;

    public bool IsFirstRun { get { return _isFirstRun; } }
    
    // The purpose of this field is so players can't keep going on the last hope continue. 
    // The value is set to true when Launched() is pressed
    // Set to false once the last hope panel has been shown at least once.
    private bool _isLastHopeAvailable = true;

    public bool IsLastHopeAvailable { get { return _isLastHopeAvailable; } }

    public bool HasCoinDoubler {
        get {
            // The purchase count is queried on every read, and the doubler counts as owned once
            // any purchase is recorded.
            var count = Unibiller.GetPurchaseCount("com.caravancrasher.doubler");
            return count > 0;
        }
    }

    private void OnEnable()
    {
        // The global:: prefix is needed because this class's CarProperties property hides the type
        // name. The static event subscription is undone in OnDisable.
        global::CarProperties.InvalidatedCarPurchase += HandleInvalidatedCarPurchase;
    }

    private void OnDisable()
    {
        global::CarProperties.InvalidatedCarPurchase -= HandleInvalidatedCarPurchase;
    }

    /// <summary>
    /// Neither index is range-checked, so an index outside its array throws on access.
    /// </summary>
    public CarProperties CurrentCar { get { return _carProperties[CurrentCarIndex]; } }
    public HumdingerProperties CurrentHumdinger { get { return _humdingerProperties[CurrentHumdingerIndex]; } }
    public BaseChallenge CurrentChallenge { get { return _challenges.CurrentChallenge; } }
    public int CurrentChallengeNumber { get { return _challenges.CurrentChallengeNumber; } }
    public BaseChallenge PreviousChallenge { get { return _challenges.PreviousChallenge; } }
    public bool IsChallengeComplete { get { return _challenges.CheckCompletion(this); } }
    public string ChallengeProgress { get { return _challenges.GetProgress(this); } }

    public void Launched() {
        _gameStats.Reset(Timeframe.InLaunch);
        // The reset comes before logging, so the in-launch launch count is 1 after this call.
        _gameStats.LogEvent(Statistic.CarsLaunched);
        _isLastHopeAvailable = true;

        EventTracker.Emit("Setup:SelectedCar", _currentCarIndex);
        EventTracker.Emit("Setup:SelectedHumdinger", _currentHumdingerIndex);
    }

    public void Landed() {
        _gameStats.Reset(Timeframe.InLaunch);
    }
    
    public bool CheckChallengeCompletion()
    {
        if(!_challenges.CheckCompletion(this)) {
            return false;
        }

        // Statistics and the first-run flag change only when the challenge is actually completed.
        _challenges.CompleteChallenge(this);
        _gameStats.Reset(Timeframe.InChallenge);
        _isFirstRun = false;
        return true;
    }
    
    public bool CanOfferLastHope() {
        // you can only offer a last hope once per run
        // you can only offer this in challenges >=5
        if(CurrentChallengeNumber < 5) {
            return false;
        }

        if(!_isLastHopeAvailable) {
            return false;
        }

        // Returning true uses up the offer, so later calls return false until the next Launched.
        _isLastHopeAvailable = false;
        return true;
    }

    public void Archive(Archive archive) {
        archive.Add(_wallet);
        archive.Add(_gameStats);
        archive.Add(_challenges);
        archive.Add(ref _isFirstRun);
        archive.Add(ref _currentCarIndex);
        archive.Add(ref _currentHumdingerIndex);
        archive.Add(ref _carProperties);
        archive.Add(ref _humdingerProperties);
    }

    private void HandleInvalidatedCarPurchase(CarProperties carProperties)
    {
        Debug.Log(carProperties);

        // Selecting a car whose purchase was invalidated makes the selection fall back to the
        // first car.
        if (_carProperties[CurrentCarIndex] == carProperties)
        {
            CurrentCarIndex = 0;
        }
    }
}
