/*
 * Shows the workshop menu at start unless the game state reports a first run.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;
    [SerializeField]
    private GameObject _workshopMenu;

    private void Start ()
	{
        _workshopMenu.SetActive(!_gameState.IsFirstRun);
	}
}
