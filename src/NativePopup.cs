/*
 * Shows native message and rate-us dialogs on Android and iPhone; on any other platform these
 * methods do nothing. The player's answer to the rate dialog is saved in PlayerPrefs under "rate"
 * as the name of a RateStatus value. The RateStatus property reads that value back, and
 * CreateRatePopup returns early once the saved status is RATED or NO.
 */
using System;
using UnityEngine;

public class NativePopup {
	//NativePopup
	const string c_RatePopupTitleText = "Rate US";
	const string c_RatePopupMeesageText = "Do you like our game?  Help us make it \nbetter by giving us a rating!";
	const string c_RatePopupNoText = "Don't Remind";
	const string c_RatePopupLaterText = "Later";
	const string c_RatePopupYesText = "Rate";

	public static RateStatus RateStatus
	{
		// When the key is absent, this yields LATE. Enum.Parse throws if the stored text is not a
		// RateStatus member name; the dialogs here only write "RATED", "NO" or "LATE".
		get{ return (RateStatus)System.Enum.Parse(typeof(RateStatus), PlayerPrefs.GetString("rate", RateStatus.LATE.ToString())); }
	}

	/// <summary>
	/// The optional callback is attached to the dialog's completion event; with the default of
	/// null, no listener is added.
	/// </summary>
	public static void CreatePopup(string title, string body, Action callback = null) {
		if (Application.platform == RuntimePlatform.Android) {
			AndroidMessage.Create (title, body).OnComplete += callback;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSMessage.Create(title, body).OnComplete += callback;
		}
	}

	public static void CreateRatePopup() {
		// Each comparison re-reads and re-parses PlayerPrefs. LATE is the only status that lets
		// the popup appear again.
		if(RateStatus == RateStatus.RATED || RateStatus == RateStatus.NO)
			return;
		if (Application.platform == RuntimePlatform.Android) {          
			AndroidRateUsPopUp.Create (c_RatePopupTitleText, c_RatePopupMeesageText, "http://play.google.com/store/apps/details?id="+Application.bundleIdentifier, c_RatePopupYesText, c_RatePopupLaterText, c_RatePopupNoText)
					.ActionComplete += (obj) => { 
					if(obj == AndroidDialogResult.YES)
						PlayerPrefs.SetString("rate", "RATED");
					else if(obj == AndroidDialogResult.NO || obj == AndroidDialogResult.FORTH){
						// FORTH is handled like NO, so after either answer this popup is never
						// offered again.
						PlayerPrefs.SetString("rate", "NO");
					}
					else if(obj == AndroidDialogResult.LATER){
						PlayerPrefs.SetString("rate", "LATE");
					}
					}; 
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
					// The iOS dialog takes no store link, unlike the Android call above.
					IOSRateUsPopUp.Create(c_RatePopupTitleText, c_RatePopupMeesageText, c_RatePopupYesText, c_RatePopupLaterText, c_RatePopupNoText).OnComplete += (obj) => {
						if(obj == IOSDialogResult.YES)
							PlayerPrefs.SetString("rate", "RATED");
						else if(obj == IOSDialogResult.NO || obj == IOSDialogResult.FORTH){
							PlayerPrefs.SetString("rate", "NO");
						}
						else if(obj == IOSDialogResult.LATER){
							PlayerPrefs.SetString("rate", "LATE");
						}
					};
		}
	}
}
