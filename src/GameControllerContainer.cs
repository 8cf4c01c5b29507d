/*
 * Scene-local front for the persistent GameController. Awake creates one from the prefab when no
 * instance exists, or takes the existing one, and most members forward to it. It adds pause and
 * resume UnityEvents and collects actions that need the biller. Start hands that list to the
 * controller, which runs it once Unibill is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class GameControllerContainer : MonoBehaviour, IGameController
{
    [SerializeField]
    private GameController _gameControllerPrefab;
    [SerializeField] private UnityEvent _onGamePaused;
    [SerializeField] private UnityEvent _onGameResumed;

    private GameController _gameController;
    private readonly List<Action> _queuedActions = new List<Action>();

    public GameController Contoller { get { return _gameController; } }

    public Transform CarTransform
    {
        get { return _gameController.CarTransform; }
        set { _gameController.CarTransform = value; }
    }

    private void Awake()
    {
        if (GameController.Instance == null)
        {
            // Instantiating runs the new controller's Awake immediately, so
            // GameController.Instance is set before this Awake returns. The name is copied from
            // the prefab so the object lacks the Clone suffix.
            _gameController = (GameController)Instantiate(_gameControllerPrefab, Vector3.zero, Quaternion.identity);
            _gameController.name = _gameControllerPrefab.name;
            _gameController.transform.SetAsFirstSibling();
        }
        else
        {
            _gameController = GameController.Instance;
        }
    }

    private void Start()
    {
        // The list is passed in Start, after every Awake has set up the controller. Actions added
        // later land in the same list, so BillerReady runs them too.
        _gameController.QueueUnibillEvents(_queuedActions);
    }

    public void OpenGameScene()
    {
        _gameController.OpenGameScene();
    }

    public void OpenMenuScene()
    {
        _gameController.OpenMenuScene();
    }

    public void OpenWorkshopCarScene()
    {
        _gameController.OpenWorkshopCarScene();
    }

    public void OpenWorkshopHumdingerScene()
    {
        _gameController.OpenWorkshopHumdingerScene();
    }

    public void OpenLastWorkshopScene()
    {
        _gameController.OpenLastWorkshopScene();
    }

    public void OpenPreviousScene()
    {
        _gameController.OpenPreviousScene();
    }

    public bool IsMusicEnabled
    {
        get { return _gameController.IsMusicEnabled; }
        set { _gameController.IsMusicEnabled = value; }
    }

    public bool AreSfxEnabled
    {
        get { return _gameController.AreSfxEnabled; }
        set { _gameController.AreSfxEnabled = value; }
    }

    public bool IsPaused
    {
        get { return _gameController.IsPaused; }
        set
        {
            // The UnityEvents fire before the pause state changes, so listeners still see the old
            // value of IsPaused.
            if (value)
            {
                _onGamePaused.Invoke();
            }
            else
            {
                _onGameResumed.Invoke();
            }
            _gameController.IsPaused = value;
        }
    }

    public void OpenStoreScene()
    {
        _gameController.OpenStoreScene();
    }

    public void WhenUnibillReady(Action action)
    {
       if(_gameController != null && _gameController.IsUnibillReady)
       {
           action();
       }
       else
       {
           _queuedActions.Add(action);
       }
    }

    public void Reset()
    {
        _gameController.TimeManager.Resume();
        _gameController.TimeManager.ClearTimeModifiers();
        // Reloads the current level synchronously, skipping LoadScene's fade, loading guard and
        // previous-scene tracking.
        Application.LoadLevel(Application.loadedLevel);
    }
}
