/*
 * Reports end-of-run scores to two platform leaderboards and places markers for friends' distance
 * scores. HandleAuthentication, given a successful result, starts loading the friend list and both
 * leaderboards' friend scores. It then subscribes to GameOver so each finished run reports crushed
 * caravans and distance. Distance scores feed SpawnFriendMarkers, which looks each user up in the
 * friend dictionary filled by LoadFriends. Start waits one frame and then destroys the object, and
 * OnDestroy removes the GameOver subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = UnityEngine.Debug;

public class GameCenter : MonoBehaviour
{
    private const string _caravansLeaderboardId = "com.evledex.caravancrush.crushedcaravans";
    private const string _distanceLeaderboardId = "com.evledex.caravancrush.distance";
    [SerializeField] private GameOver _gameOver;
    [SerializeField] private FriendScoreMarker _friendScoreMarkerPrefab;
    [SerializeField] private Canvas _friendScoreCanvas;
    [SerializeField] private int _maxFriendScoresDisplayed = 32;

    private Dictionary<string, IUserProfile> _friendLookup = new Dictionary<string, IUserProfile>();

    private ILeaderboard _caravansLeaderboard;
    private ILeaderboard _distanceLeaderboard;

    private IEnumerator Start()
    {
        yield return null;

        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        _gameOver.GameOverCaravansCrushed -= GameOverOnGameOverCaravansCrushed;
        _gameOver.GameOverDistanceReached -= GameOverOnGameOverDistanceReached;
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// The id and scope are set before LoadScores because the request is built from them. The
    /// callback ignores the success flag, logs whatever scores the board holds and then passes the
    /// board to onLoad.
    /// </summary>
    public void LoadLeaderboardScores(string leaderboardId, ILeaderboard leaderboard, System.Action<ILeaderboard> onLoad = null, UserScope userScope = UserScope.FriendsOnly)
    {
        leaderboard.id = leaderboardId;
        leaderboard.userScope = userScope;
        leaderboard.LoadScores(success =>
            {
                foreach (var score in leaderboard.scores)
                {
                    Log("Received score {0} from {1}", score.value, score.userID);
                }
                if (onLoad != null)
                {
                    onLoad(leaderboard);
                }
            });
    }

    private void HandleAuthentication(bool authenticationSuccessful)
    {
        if (authenticationSuccessful)
        {
            Log("Authentication succeeded!");
            // Friends and both boards load asynchronously and independently, so markers appear
            // only for users already in _friendLookup when the distance scores arrive.
            LoadFriends();
            _caravansLeaderboard = Social.CreateLeaderboard();
            _distanceLeaderboard = Social.CreateLeaderboard();
            LoadLeaderboardScores(_caravansLeaderboardId, _caravansLeaderboard);
            LoadLeaderboardScores(_distanceLeaderboardId, _distanceLeaderboard, board => SpawnFriendMarkers(board.scores));
            _gameOver.GameOverCaravansCrushed += GameOverOnGameOverCaravansCrushed;
            _gameOver.GameOverDistanceReached += GameOverOnGameOverDistanceReached;
        }
        else
        {
            Log("Authentication failed");
        }
    }

    private void SpawnFriendMarkers(IScore[] scores)
    {
        if (_friendScoreMarkerPrefab != null)
        {
            // The array is reordered with Shuffle only when scores exceed the cap, before the
            // first entries are taken. With 40 scores and a cap of 32, the loop visits 32 entries,
            // and any entry whose user is not a loaded friend is skipped, so fewer than 32 markers
            // may appear.
            if (scores.Length > _maxFriendScoresDisplayed)
            {
                scores.Shuffle();
            }
            for (int i = 0; i < Mathf.Min(scores.Length, _maxFriendScoresDisplayed); i++)
            {
                IScore score = scores[i];

                if (!_friendLookup.ContainsKey(score.userID))
                {
                    continue;
                }
                Log("Spawning friend marker for {0} - {1}", _friendLookup[score.userID].userName, score.value);


                FriendScoreMarker marker = (FriendScoreMarker)Instantiate(_friendScoreMarkerPrefab);
                // Score values are cast to int and Set uses them as the marker's x position.
                // Parenting with worldPositionStays false keeps the transform's local values under
                // the canvas.
                marker.Set(_friendLookup[score.userID].userName, (int)score.value);
                marker.transform.SetParent(_friendScoreCanvas.transform, false);
            }
        }
    }

    private void ClearFriendMarkers()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every index stays valid.
        for (int i = 0; i < _friendScoreCanvas.transform.childCount; i++)
        {
            Transform child = _friendScoreCanvas.transform.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    private void GameOverOnGameOverDistanceReached(int distance)
    {
        Log("Reporting distance {0}", distance);
        // The callback only logs, so a failed report is not retried.
        Social.ReportScore(distance, _distanceLeaderboardId, success =>
        {
            if (success)
            {
                Log("Reported distance successfully!");
            }
            else
            {
                Log("Reporting distance failed");
            }
        });
    }

    private void GameOverOnGameOverCaravansCrushed(int caravans)
    {
        Log("Reporting caravans {0}", caravans);
        Social.ReportScore(caravans, _caravansLeaderboardId, success =>
        {
            if (success)
            {
                Log("Reported caravans successfully!");
            }
            else
            {
                Log("Reporting caravans failed");
            }
        });
    }

    private void LoadFriends()
    {
        Social.localUser.LoadFriends(success =>
        {
            if (success)
            {
                foreach (IUserProfile friend in Social.localUser.friends)
                {
                    // Entries are keyed by user id, and a repeated id overwrites its entry. A
                    // failed load leaves the dictionary as it was.
                    _friendLookup[friend.id] = friend;
                    Log("{0} is our friend", friend.userName);
                }
            }
            else
            {
                Log("Loading friends failed");
            }
        });
    }

    /// <summary>
    /// When CONSOLE_ENABLED is undefined, calls to Log and the evaluation of their arguments are
    /// removed at compile time.
    /// </summary>
    [Conditional("CONSOLE_ENABLED")]
    private void Log(string text, params object[] args)
    {
        Debug.Log(string.Format(text, args));
    }
}
