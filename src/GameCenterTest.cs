/*
 * Runs a Unity Social API session and shows the results in a UI Text. Start begins authentication.
 * Only when that succeeds does the callback hook the application log, request the friend list, and
 * create and load two leaderboards. Every message, including forwarded Unity log output, goes
 * through Log, which appends a line to the text field. The public methods show the leaderboard UI
 * or report a random score.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameCenterTest : MonoBehaviour {
	private const string _caravansLeaderboardId = "com.example.caravancrush.crushedcaravans";
	private const string _distanceLeaderboardId = "com.example.caravancrush.distance";

	[SerializeField] private Text _output;

	private bool _friendsLoaded;
	private ILeaderboard _caravansLeaderboard;
	private ILeaderboard _distanceLeaderboard;

	void Start () {
		_friendsLoaded = false;
		// Authentication completes asynchronously, and all the other setup waits for
		// HandleAuthentication.
		Social.localUser.Authenticate(HandleAuthentication);
	}

	void OnDestroy()
	{
		// Removes the log hook installed after authentication, so Unity no longer calls
		// HandleApplicationLog, which writes to _output, after this object is destroyed.
		Application.RegisterLogCallback(null);
	}

	public void ShowUI()
	{
		Social.ShowLeaderboardUI ();
	}

	public void ReportCaravans()
	{
		// The integer overload of Random.Range excludes the upper bound, so the reported score is
		// 0 to 99.
		Social.ReportScore(Random.Range(0, 100), _caravansLeaderboardId, success => {
			Log("Score report {0}", success ? "succeeded" : "failed");
		});
	}

	public void LoadLeaderboardScores (string leaderboardId, ILeaderboard leaderboard, System.Action<ILeaderboard> onLoad = null, UserScope userScope = UserScope.FriendsOnly)
	{
		leaderboard.id = leaderboardId;
		leaderboard.userScope = userScope;
		// The callback runs on failure too, so whatever scores the leaderboard holds are still
		// logged and onLoad is still invoked.
		leaderboard.LoadScores(success => {
			Log ("Loaded {0} with {1}", leaderboard.id, success ? "success" : "fail");
			foreach (var score in leaderboard.scores) {
				Log("{0} by {1}", score.value, score.userID);
			}
			if (onLoad != null)
			{
				onLoad(leaderboard);
			}
		});
	}

	private void HandleAuthentication (bool authenticationSuccessful)
	{
		if (authenticationSuccessful)
		{
			Log ("Gamecenter authenticated for {0}", Social.localUser.userName);
			Application.RegisterLogCallback(HandleApplicationLog);
			LoadFriends ();

			// Both leaderboard fields stay null until authentication succeeds.
			_caravansLeaderboard = Social.CreateLeaderboard ();
			_distanceLeaderboard = Social.CreateLeaderboard ();

			LoadLeaderboardScores (_caravansLeaderboardId, _caravansLeaderboard);
			LoadLeaderboardScores (_distanceLeaderboardId, _distanceLeaderboard);
		}
		else
		{
			Log ("GameCenter authentication failed");
		}
	}

	private void LoadFriends ()
	{
		Social.localUser.LoadFriends(success => {
			if (success)
			{
				Log ("Total friends {0}", Social.localUser.friends.Length);
				foreach (var friend in Social.localUser.friends) {
					Log("Friend found {0}", friend.userName);
				}
				_friendsLoaded = true;
			}
			else
			{
				Log ("Failed to load friends for {0}", Social.localUser.userName);
			}
		});
	}

	private void HandleApplicationLog (string condition, string stackTrace, LogType type)
	{
		switch (type) {
		case LogType.Log:
		// default shares the plain branch, so any log type not listed is shown without colour.
		default:
			Log ("{0}", condition);
			break;
		case LogType.Warning:
			// The arguments are swapped in the format string: {1} is the type and {0} the message,
			// so a warning shows as "Warning" followed by the message in bold yellow.
			Log ("{1} <b><color=yellow>{0}</color></b>", condition, type);
			break;
		case LogType.Error:
		case LogType.Exception:
		case LogType.Assert:
			Log ("{1} <b><color=red>{0}</color></b>", condition, type);
			break;
		}
	}

	private void Log (string text, params object[] args)
	{
		// Every entry is preceded by a newline, so the text always starts with an empty line.
		_output.text += "\n";
		_output.text += string.Format (text, args);
	}
}
