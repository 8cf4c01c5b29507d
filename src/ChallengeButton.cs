/*
 * Each frame writes "DONE" into the header when the challenge is complete, and blank otherwise.
 * The text gets the description followed directly by the progress string. ToggleChallenge only
 * shows or hides that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeButton : MonoBehaviour
{
    [SerializeField] private GameState _gameState;
    [SerializeField] private Text _challengeHeader;
    [SerializeField] private Text _challengeText;

    // Update is called once per frame
    void Update()
    {
        _challengeHeader.text = _gameState.IsChallengeComplete ? "DONE" : string.Empty;
        _challengeText.text = _gameState.CurrentChallenge.Description + _gameState.ChallengeProgress;
    }

    public void ToggleChallenge(bool isOn)
    {
        _challengeText.gameObject.SetActive(isOn);
    }
}
