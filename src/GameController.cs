/*
 * Persistent singleton that changes scenes, keeps audio settings and starts Unibill. Awake
 * registers the instance; Start keeps the object across loads, subscribes to Unibiller, restores
 * saved audio flags and fires the first scene's event. Every Open* method ends in LoadScene, which
 * records the previous scene and runs LoadSceneRoutine to fade out, load asynchronously and reset
 * time. OnLevelWasLoaded then fires the new scene's event and fades in. Actions that need the
 * biller wait in the list from QueueUnibillEvents until BillerReady.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using Unibill;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class SceneTransitionEvent : UnityEvent<string> { }

public class GameController : MonoBehaviour, IGameController
{
    private const string _musicEnabledKey = "MUSIC_ENABLED";
    private const string _sfxEnabledKey = "SFX_ENABLED";
    private static GameController _instance;

    [SerializeField] private Localizer _localizer;
    [SceneSelect]
    [SerializeField] private string _gameScene;
    [SerializeField, SceneSelect] private string _menuScene;
    [SceneSelect] 
    [SerializeField] private string _storeScene;
    [SceneSelect] 
    [SerializeField] private string _workshopCarScene;
    [SceneSelect] 
    [SerializeField] private string _workshopHumdingerScene;
    [SerializeField] private UnityEvent _onGameStarted;
    [SerializeField] private UnityEvent _onMenuOpened;
    [SerializeField] private UnityEvent _onStoreOpened;
    [SerializeField] private UnityEvent _onWorkshopOpened;
    [SerializeField] private SceneTransitionEvent _onBeforeOpeningScene;
    [SerializeField] private FadeController _fadePrefab;

    private MusicPlayer _musicPlayer;
    private string _previousScene;
    private string _lastWorkshopScene;
    /// <summary>
    /// This holds the caller's list itself, not a copy, so actions the caller adds later still run,
    /// and the clear after running empties the caller's list too.
    /// </summary>
    private List<Action> _queuedActions;
    private AsyncOperation _sceneLoadAsyncOperation;
    private FadeController _currentFade;

    public bool IsUnibillReady { get; private set; }

    public static GameController Instance { get { return _instance; } }

    public TimeManager TimeManager { get; private set; }

    public MusicPlayer MusicPlayer { get { return _musicPlayer; } }
    
    public string GameScene { get { return _gameScene; } }
    public string MenuScene { get { return _menuScene; } }
    public string StoreScene { get { return _storeScene; } }
    public string WorkshopCarScene { get { return _workshopCarScene; } }
    public string WorkshopHumdingerScene { get { return _workshopHumdingerScene; } }

    /// <summary>
    /// True only between StartSceneAsyncOperation and the load finishing; afterwards the operation
    /// stays assigned but reports done. Every read also writes a progress line to the log.
    /// </summary>
    public bool IsLoadingScene
    {
        get
        {
            if (_sceneLoadAsyncOperation != null)
            {
                Debug.Log(string.Format("IsLoadingScene progress {0} allowActivation {1} isDone {2} ", _sceneLoadAsyncOperation.progress, _sceneLoadAsyncOperation.allowSceneActivation, 
                    _sceneLoadAsyncOperation.isDone));
            }
            return _sceneLoadAsyncOperation != null && !_sceneLoadAsyncOperation.isDone;
        }
    } 

    public Transform CarTransform { get; set; }

    public bool IsMusicEnabled
    {
        get { return _musicPlayer != null && !_musicPlayer.IsMuted; }
        set
        {
            _musicPlayer.IsMuted = !value;
            // The flag is stored as 1 or 0 and read back in Start with Convert.ToBoolean, which
            // treats any nonzero value as true.
            PlayerPrefs.SetInt(_musicEnabledKey, Convert.ToInt32(value));
        }
    }

    public bool AreSfxEnabled
    {
        // Sound effects are toggled through the global listener volume, so any volume above zero
        // counts as enabled, and setting the flag forces the volume to 1 or 0.
        get { return AudioListener.volume > 0f; }
        set
        {
            AudioListener.volume = value ? 1f : 0f;
            PlayerPrefs.SetInt(_sfxEnabledKey, Convert.ToInt32(value));
        }
    }

    public bool IsPaused
    {
        get { return TimeManager.IsPaused; }
        set { TimeManager.SetPaused(value); }
    }

    public void OpenGameScene()
    {
	    // The screen is kept awake only for the game scene; every other Open* method except
	    // OpenStoreScene restores the system sleep setting.
	    Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadScene(_gameScene);
    }

    public void OpenMenuScene()
    {
	    Screen.sleepTimeout = SleepTimeout.SystemSetting;
        LoadScene(_menuScene);
    }

    public void OpenWorkshopCarScene()
    {
	    Screen.sleepTimeout = SleepTimeout.SystemSetting;
        _lastWorkshopScene = _workshopCarScene;
        LoadScene(_workshopCarScene);
    }

    public void OpenWorkshopHumdingerScene()
    {
	    Screen.sleepTimeout = SleepTimeout.SystemSetting;
        _lastWorkshopScene = _workshopHumdingerScene;
        LoadScene(_workshopHumdingerScene);
    }

    public void OpenLastWorkshopScene()
    {
	    Screen.sleepTimeout = SleepTimeout.SystemSetting;
        LoadScene(_lastWorkshopScene);
    }

    public void OpenPreviousScene()
    {
        // If the recorded scene equals the one now loaded, the car workshop is used instead and
        // also stored as the new previous scene.
        if (Application.loadedLevelName == _previousScene)
        {
            Debug.LogWarning("Starting the car workshop because the previous scene was identical to the current scene");
            _previousScene = _workshopCarScene;
        }
	    Screen.sleepTimeout = SleepTimeout.SystemSetting;
        LoadScene(_previousScene);
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // A second instance stops with an exception here; GameControllerContainer avoids this
            // by reusing Instance when it is set.
            throw new Exception("More than one GameController instantiated!");
        }

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);

        _localizer.Initialize();

        _previousScene = _workshopCarScene;
        _lastWorkshopScene = _workshopCarScene;
        _musicPlayer = GetComponent<MusicPlayer>();
        TimeManager = new TimeManager();
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Handlers are attached before Unibiller.Initialise so the ready notification from
        // initialisation reaches BillerReady.
        Unibiller.onBillerReady += BillerReady;
        Unibiller.onTransactionsRestored += TransactionsRestored;
        Unibiller.onPurchaseCancelled += PurchaseCancelled;
        Unibiller.onPurchaseFailed += PurchaseFailed;
        Unibiller.onPurchaseCompleteEvent += PurchaseComplete;
        Unibiller.onPurchaseDeferred += PurchaseDeferred;
        Unibiller.onDownloadProgressedEvent += (item, progress) => Debug.Log("<color=lightblue>Unibill</color> DownloadProgress " + item.name + " " + progress);
        Unibiller.onDownloadFailedEvent += (item, message) => Debug.Log("<color=lightblue>Unibill</color> DownloadFailed " + message);
        Unibiller.onDownloadCompletedEventString += (item, path) => Debug.Log("<color=lightblue>Unibill</color> DownloadComplete " + path);

        Unibiller.Initialise();

        Application.targetFrameRate = 60;
        // Low background priority gives asynchronous loads less time per frame, trading load speed
        // for a steadier frame rate.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // Saved flags are applied only when present; on first launch the current audio state is
        // left as is and nothing is written.
        if (PlayerPrefs.HasKey(_musicEnabledKey))
        {
            IsMusicEnabled = Convert.ToBoolean(PlayerPrefs.GetInt(_musicEnabledKey));
        }

        if (PlayerPrefs.HasKey(_sfxEnabledKey))
        {
            AreSfxEnabled = Convert.ToBoolean(PlayerPrefs.GetInt(_sfxEnabledKey));
        }

        CacheAds();

        // OnLevelWasLoaded does not fire for the scene already open at startup, so that scene's
        // event is raised here.
        CallSceneEvents();
    }

    private void OnLevelWasLoaded(int level)
    {
        TimeManager.ClearTimeModifiers();
        CallSceneEvents();
        FadeIn();
    }

    private void CacheAds()
    {
        // Prefetches a Chartboost interstitial for the GameOver location and a rewarded video for
        // the Workshop location.
        Chartboost.cacheInterstitial(CBLocation.GameOver);
        Chartboost.cacheRewardedVideo(CBLocation.locationFromName("Workshop"));
    }

    private void CallSceneEvents()
    {
        // Names are compared in this order and only the first match fires. Both workshop scenes
        // share _onWorkshopOpened, and an unknown scene fires nothing.
        if (Application.loadedLevelName == _gameScene)
        {
            _onGameStarted.Invoke();
        }
        else if (Application.loadedLevelName == _menuScene)
        {
            _onMenuOpened.Invoke();
        }
        else if (Application.loadedLevelName == _workshopCarScene)
        {
            _onWorkshopOpened.Invoke();
        }
        else if (Application.loadedLevelName == _workshopHumdingerScene)
        {
            _onWorkshopOpened.Invoke();
        }
        else if (Application.loadedLevelName == _storeScene)
        {
            _onStoreOpened.Invoke();
        }
    }

    public void QueueUnibillEvents(List<Action> queuedActions)
    {
        _queuedActions = queuedActions;
        if (IsUnibillReady)
        {
            ExecuteQueuedActions();
        }
    }

    public void OpenStoreScene()
    {
        LoadScene(_storeScene);
    }

    private void LoadScene(string scene)
    {
        // Requests made during a load are dropped, not queued, though any sleep setting or last
        // workshop the caller already set keeps its new value.
        if(IsLoadingScene)
            return;

        var currentLevelName = Application.loadedLevelName;
        // The store is never recorded as previous. Going from menu to store records menu; leaving
        // the store keeps it, so OpenPreviousScene from the store returns to the menu.
        if (currentLevelName != _storeScene)
        {
            _previousScene = currentLevelName;
        }

        StartCoroutine(LoadSceneRoutine(scene));
    }

    private void StartSceneAsyncOperation(string scene)
    {
        _sceneLoadAsyncOperation = null;
	    _sceneLoadAsyncOperation = Application.LoadLevelAsync(scene);
        _sceneLoadAsyncOperation.priority = 50;
    }

    private IEnumerator LoadSceneRoutine(string scene, Action completionAction = null)
    {
        _onBeforeOpeningScene.Invoke(scene);

        EventTracker.Emit(string.Format("AreaTransition:To{0}", scene));

        yield return null;
        FadeOut();

        // The load starts before the fade is awaited so both run together. The routine waits for
        // the fade to finish, then for the load to complete.
        StartSceneAsyncOperation(scene);
        yield return StartCoroutine(_currentFade.WaitForFadeOut());
        yield return _sceneLoadAsyncOperation;

        if (completionAction != null)
        {
            completionAction();
        }

        // Any pause or time modifiers are cleared once the new scene is in, and the activity
        // indicator is stopped.
        TimeManager.Resume();
        TimeManager.ClearTimeModifiers();

        Handheld.StopActivityIndicator();
    }

    private void FadeOut()
    {
        // Only one fade object exists at a time; under Unity's equality, a destroyed one compares
        // equal to null, so a new one can then be created.
        if (_currentFade != null)
        {
            return;
        }

        _currentFade = (FadeController)Instantiate(_fadePrefab, Vector3.zero, Quaternion.identity);
        _currentFade.transform.SetAsLastSibling();
        // The fade survives the scene swap so OnLevelWasLoaded can call FadeIn on it in the new
        // scene.
        DontDestroyOnLoad(_currentFade);
        _currentFade.FadeOut(); 
    }

    private void FadeIn()
    {
        if (_currentFade == null)
        {
            return;
        }
        _currentFade.FadeIn();
    }

    public void FreezeTime(float duration)
    {
        StartCoroutine(TimeManager.FreezeRoutine(duration));
    }

    private void BillerReady(UnibillState unibillState)
    {
        Debug.Log("<color=lightblue>Unibill</color> Ready");
        // The flag is set before flushing so that an action calling WhenUnibillReady runs
        // immediately instead of being queued.
        IsUnibillReady = true;
        ExecuteQueuedActions();
    }

    private void TransactionsRestored(bool successful)
    {
        Debug.Log("<color=lightblue>Unibill</color> TransactionsRestored");
    }

    private void PurchaseCancelled(PurchasableItem purchasableItem)
    {
        Debug.Log("<color=lightblue>Unibill</color> PurchaseCancelled");
    }

    private void PurchaseFailed(PurchasableItem purchasableItem)
    {
        Debug.Log("<color=lightblue>Unibill</color> PurchaseFailed");
    }

    private void PurchaseComplete(PurchaseEvent purchaseEvent)
    {
        Debug.Log("<color=lightblue>Unibill</color> PurchaseComplete");
    }

    private void PurchaseDeferred(PurchasableItem purchasableItem)
    {
        Debug.Log("<color=lightblue>Unibill</color> PurchaseDeferred");
    }

    private void ExecuteQueuedActions()
    {
        // Runs actions in list order, then empties the list so none runs twice.
        for (int i = 0; i < _queuedActions.Count; i++)
        {
            _queuedActions[i]();
        }

        _queuedActions.Clear();
    }
}
