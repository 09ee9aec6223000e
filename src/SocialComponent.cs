/*
 * Sends the saved LastScore to the leaderboard named by LeaderboardId and logs whether it
 * succeeded; Instance stays null until Start has run.
 */
using UnityEngine;

public class SocialComponent : MonoBehaviour {

	public string LeaderboardId;

	private static SocialComponent _Instance;

	public static SocialComponent Instance() {
		return _Instance;
	}

	// Use this for initialization
	void Start () {
		_Instance = this;
	}

	public void ReportLastScore()
	{
		Social.ReportScore (PlayerPrefs.GetInt ("LastScore"), LeaderboardId, success => {
			Debug.Log ("Score reported: " + success);
		});
	}
}
