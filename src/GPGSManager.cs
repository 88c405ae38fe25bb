/*
 * Single-instance wrapper around Play Games sign-in, achievements and leaderboards, built on
 * Unity's Social API. Start activates the platform with saved games enabled and attempts sign-in
 * once. A failed attempt sets a PlayerPrefs flag that suppresses later automatic attempts. The UI
 * methods authenticate first, then show the requested screen or an error notice. The report
 * methods send values by index into the ID tables and ignore the result.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGSManager : MonoBehaviour {
	public static GPGSManager		instance;
	public GameObject				cloudGO;

	bool							wasGPGSLogined;
	bool							isLoginSucceed;
	/// <summary>
	/// Reflects only the sign-in attempt made in Start, and stays false until its callback runs.
	/// </summary>
	public bool						wasLoginSucceed{
		get {return isLoginSucceed;}
	}

	/// <summary>
	/// Indexed by DoAchievement's id, so valid ids are 0 to 33.
	/// </summary>
	string[]						achievements = {
		"ACHIEVEMENT_ID_0", //0
		"ACHIEVEMENT_ID_1", //1
		"ACHIEVEMENT_ID_2", //2
		"ACHIEVEMENT_ID_3", //3
		"ACHIEVEMENT_ID_4", //4
		"ACHIEVEMENT_ID_5", //5
		"ACHIEVEMENT_ID_6", //6
		"ACHIEVEMENT_ID_7", //7
		"ACHIEVEMENT_ID_8", //8
		"ACHIEVEMENT_ID_9", //9
		"ACHIEVEMENT_ID_10", //10
		"ACHIEVEMENT_ID_11", //11
		"ACHIEVEMENT_ID_12", //12
		"ACHIEVEMENT_ID_13", //13
		"ACHIEVEMENT_ID_14", //14 
		"ACHIEVEMENT_ID_15", //15
		"ACHIEVEMENT_ID_16", //16
		"ACHIEVEMENT_ID_17", //17
		"ACHIEVEMENT_ID_18", //18
		"ACHIEVEMENT_ID_19", //19
		"ACHIEVEMENT_ID_20", //20
		"ACHIEVEMENT_ID_21", //21
		"ACHIEVEMENT_ID_22", //22
		"ACHIEVEMENT_ID_23", //23
		"ACHIEVEMENT_ID_24", //24
		"ACHIEVEMENT_ID_25", //25
		"ACHIEVEMENT_ID_26", //26
		"ACHIEVEMENT_ID_27", //27
		"ACHIEVEMENT_ID_28", //28
		"ACHIEVEMENT_ID_29", //29
		"ACHIEVEMENT_ID_30", //30
		"ACHIEVEMENT_ID_31", //31
		"ACHIEVEMENT_ID_32", //32
		"ACHIEVEMENT_ID_33" //33
	};//33개
	string[]						leaderboards = {
		"LEADERBOARD_ID_SCORE", //score : 0
		"LEADERBOARD_ID_COMBO" //combo : 1
	};//2개


	string[]						combos = {
		"COMBO_ACHIEVEMENT_ID_0", //0
		"COMBO_ACHIEVEMENT_ID_1", //1
		"COMBO_ACHIEVEMENT_ID_2", //2
	};//3개

	void Awake(){
		// The first instance wins; a duplicate removes only its own component, not its GameObject.
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(this);
		}
	}

	// Use this for initialization
	void Start () {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.Build();

		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.DebugLogEnabled = false;



		// Only the key's presence matters, not its value.
		bool wasSkipped = PlayerPrefs.HasKey("skipGPGSLogin");

		if (!wasSkipped) {
			Social.localUser.Authenticate((bool success) => {
				isLoginSucceed = success;
				if (success){

				}else {

					// Nothing in this class removes the flag, so later launches skip automatic
					// sign-in.
					PlayerPrefs.SetInt("skipGPGSLogin", 1);
				}
			});

		}
	}

	public void CheckAnth(){
		// cloudGO is visible only while authentication succeeds.
		PlayGamesPlatform.Instance.Authenticate((bool _success) => {
			if (_success){ 
				cloudGO.SetActive(true);
			}else{
				cloudGO.SetActive(false);
			}
		});

	}

	public void ShowAchievement(){
		PlayGamesPlatform.Instance.Authenticate((bool _success) => {
			if (_success){
				
				Social.ShowAchievementsUI();
			}else {
				// Both UI paths show the same error code when sign-in fails.
				Notice.instance.ShowError(1);
			}
		});
	}

	public void ShowLeaderBoard(){
		PlayGamesPlatform.Instance.Authenticate((bool _success) => {
			if (_success){

				Social.ShowLeaderboardUI();
			}else {
				Notice.instance.ShowError(1);
			}
		});
	}

	public void ReportLBScore(int score) {
		// Index 0 is the score board and index 1 is the combo board.
		Social.ReportScore(score, leaderboards[0], (bool success) => {
		});
	}

	public void ReportLBCombo(int combo) {
		Social.ReportScore(combo, leaderboards[1], (bool success) => {
		});
	}

	public void DoAchievement(int id) {
		// Progress 100 marks the achievement as fully complete; an id outside the table throws
		// IndexOutOfRangeException.
		Social.ReportProgress(achievements[id], 100, (bool success) => {
		});
		
	}


	public void DoAchievementCombo(int id) {
		// Valid ids are 0 to 2.
		Social.ReportProgress(combos[id], 100, (bool success) => {
		});

	}

	void OnAchievementsLoaded(SA.Common.Models.Result result){
	}

	void HandleOnAchievementsProgress(GK_AchievementProgressResult result){
		if(result.IsSucceeded) {
			GK_AchievementTemplate achievement = result.Achievement;
		}
	}

	void OnScoreSubmitted(GK_LeaderboardResult result){
		if(result.IsSucceeded) {
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
		}
	}

	void OnLeadrboardInfoLoaded(GK_LeaderboardResult result){
		if(result.IsSucceeded) {
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
		}
	}

	void OnAuthFinished(SA.Common.Models.Result res) {
	}



}
