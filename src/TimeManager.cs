/*
 * Tracks two timers in local time: a repeating free-gift countdown measured from GameManager's
 * freeGiftTimeStamp, and a once-per-day free skin whose last day is kept in PlayerPrefs.
 * ActivateTimer starts a once-a-second refresh in Update that sends the remaining time to
 * UIManager. Once the interval has passed, it sets canGetFreeGift and stops itself.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour 
{
	public static TimeManager instance = null;

	DateTime currentDate;
	float doOneTimePerSec;
	public int giftIntervalBySeconds;
	TimeSpan giftIntervalTime;
	bool showFreeGiftTimer;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			// Destroy(this) removes only this duplicate component, not its GameObject.
			Destroy(this);
		}
	}

	void Start() 
	{
		// Zero or negative settings fall back to 21600 seconds, six hours.
		if (giftIntervalBySeconds < 1)
			giftIntervalBySeconds = 6 * 60 * 60;
		giftIntervalTime = new TimeSpan (0, 0, giftIntervalBySeconds);
	}

	void Update(){
		if (showFreeGiftTimer) {
			doOneTimePerSec -= Time.deltaTime;
			// ActivateTimer sets the counter to -1, so the first refresh comes on the next frame;
			// after that it is reset to one second.
			if (doOneTimePerSec < 0.0f) {
				currentDate = DateTime.Now;
				TimeSpan timeInGame = currentDate.Subtract (GameManager.instance.freeGiftTimeStamp);

				TimeSpan timeForGift = giftIntervalTime.Subtract (timeInGame);

				// Only the Hours, Minutes and Seconds parts are shown, so 1h30m elapsed of 6h
				// gives "04:30:00" and whole days are dropped.
				UIManager.instance.UpdateFreeGiftTime (string.Format ("{0:D2}:{1:D2}:{2:D2}", timeForGift.Hours, timeForGift.Minutes, timeForGift.Seconds));

				if(timeInGame > giftIntervalTime){
					Debug.Log ("here");
					UIManager.instance.canGetFreeGift = true;
					DeActivateTimer ();
				}

				doOneTimePerSec = 1.0f;
			}
		}
	}

	public bool CheckFreeGiftTime(){
		currentDate = DateTime.Now;
		TimeSpan timeInGame = currentDate.Subtract (GameManager.instance.freeGiftTimeStamp);

		return timeInGame > giftIntervalTime;
	}

	public void ActivateTimer(){
		doOneTimePerSec = -1.0f;
		showFreeGiftTimer = true;
	}
	void DeActivateTimer(){
		showFreeGiftTimer = false;
	}

	public void UpdateFreeGiteGivenTime(){
		GameManager.instance.freeGiftTimeStamp = DateTime.Now;
	}
		

	public bool CheckTodayFreeSkin(){
		
		DateTime today = DateTime.Now;
		int dy = today.DayOfYear;
		int y = today.Year;

		bool hasKey = PlayerPrefs.HasKey ("TodayFreeSkin_Day");

		// Only the day key is checked. Returns true when nothing is stored, or when the stored day
		// or year differs from today.
		if (hasKey) {

			int todayDayOfYear = 365;
			int todayYear = 1900;

			todayDayOfYear = PlayerPrefs.GetInt ("TodayFreeSkin_Day");
			todayYear = PlayerPrefs.GetInt ("TodayFreeSkin_Year");

			if (todayYear == y && todayDayOfYear == dy)
			{
				return false;
			}
		}


		return true;
	}

	public void SetTodayFreeSkin(){

		DateTime today = DateTime.Now;
		int dy = today.DayOfYear;
		int y = today.Year;

		PlayerPrefs.SetInt ("TodayFreeSkin_Day", dy);
		PlayerPrefs.SetInt ("TodayFreeSkin_Year", y);
	}
}
