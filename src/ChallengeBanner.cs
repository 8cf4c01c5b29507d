/*
 * Shows the current challenge's description and number, plus a live progress text when the
 * challenge asks for one. It fills in once at Start, then updates on each NewChallenge event until
 * OnDestroy unsubscribes. Meanwhile Update refreshes the progress text every frame while its
 * background is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeBanner : MonoBehaviour
{
    [SerializeField] private GameObject _challengeProgressBackground;
    [SerializeField] private Text _challengeProgressText;
    [SerializeField] private Text _challengeText;
    [SerializeField] private Text _challengeNumber;
    [SerializeField] private GameState _gameState;

    void Start()
    {
        UpdateChallengeInfo(_gameState.Challenges.CurrentChallenge, _gameState.Challenges.CurrentChallengeNumber);
        _gameState.Challenges.NewChallenge += UpdateChallengeInfo;
    }

    private void OnDestroy()
    {
        _gameState.Challenges.NewChallenge -= UpdateChallengeInfo;
    }

    // Update is called once per frame
    void Update()
    {
        // The background's active state comes from ShowProgress in UpdateChallengeInfo, so
        // challenges without progress skip this.
        if (_challengeProgressBackground.activeSelf && _challengeProgressText != null)
        {
            _challengeProgressText.text = _gameState.Challenges.CurrentChallenge.GetProgress(_gameState);
        }
    }

    private void UpdateChallengeInfo(BaseChallenge challenge, int challengeNumber)
    {
        _challengeText.text = challenge.Description;
        // The number is zero padded to three digits, so challenge 7 shows "#007".
        _challengeNumber.text = string.Format("#{0:000}", challengeNumber);
        _challengeProgressBackground.SetActive(challenge.ShowProgress);
    }
}
