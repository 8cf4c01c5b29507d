/*
 * Plays the challenge reveal. Open shows the panel and runs a sequence that lowers the music track
 * to 0.1 volume and shows the previous challenge, numbered current minus one, for its pane's
 * VisibleDuration. It then waits _transitionDuration, shows the current challenge and restores
 * full volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(PanelTransition))]
public class ChallengePanel : MonoBehaviour
{
    [SerializeField] private GameState _gameState;
    [SerializeField] private ChallengePane _previousPane;
    [SerializeField] private ChallengePane _currentPane;
    [SerializeField] private UnityEvent _onClose;

    private PanelTransition _panelTransition;

    [SerializeField] private float _transitionDuration = 0.3f;

    private void Awake()
    {
        _panelTransition = GetComponent<PanelTransition>();
    }

    public void Open()
    {
        _panelTransition.Show();
        StartCoroutine(ShowPanesRoutine());
    }

    public void Close()
    {
        // Stopping the sequence first and setting volume back to 1 means closing midway never
        // leaves the music lowered. _onClose fires only after everything is hidden.
        StopAllCoroutines();
        GameController.Instance.MusicPlayer.CurrentTrack.SetVolume(1.0f);
        _panelTransition.Hide();
        _previousPane.Hide();
        _currentPane.Hide();
        _onClose.Invoke();
    }

    private IEnumerator ShowPanesRoutine()
    {
        GameController.Instance.MusicPlayer.CurrentTrack.SetVolume(0.1f);
        
        _previousPane.SetChallenge(_gameState.PreviousChallenge, _gameState.CurrentChallengeNumber - 1);
        _previousPane.Show();
        
        yield return new WaitForSeconds(_previousPane.VisibleDuration);
        
        _previousPane.Hide();
        
        yield return new WaitForSeconds(_transitionDuration);
        
        _currentPane.SetChallenge(_gameState.CurrentChallenge, _gameState.CurrentChallengeNumber);
        
        _currentPane.Show();
        
        GameController.Instance.MusicPlayer.CurrentTrack.SetVolume(1.0f);
    }
}
