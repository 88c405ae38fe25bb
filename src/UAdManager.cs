/*
 * Its one method, ShowRewardVideo, only calls Application.Quit.
 */
using UnityEngine;

public class UAdManager : MonoBehaviour{
	public void ShowRewardVideo(){
		Application.Quit ();
	}
}
