/*
 * Subscribes this component's handlers to the static SupersonicEvents interstitial events while it
 * is enabled, and removes them when it is disabled. All the handlers are empty, so the events are
 * received but nothing reacts to them. CheckInterstitial asks the Supersonic agent to load an ad,
 * and ShowInterstitial shows one only if the agent reports it ready. Both return at once when
 * GameManager records a no-ads purchase. CheckInterstitial therefore has to succeed before
 * ShowInterstitial can display anything.
 */
using UnityEngine;

public class InterstitialScript : MonoBehaviour {
	/// <summary>
	/// Listens to the static interstitial events only while this component is enabled.
	/// </summary>
	void OnEnable() {


		SupersonicEvents.onInterstitialInitSuccessEvent += InterstitialInitSuccessEvent;
		SupersonicEvents.onInterstitialInitFailedEvent += InterstitialInitFailEvent;
		SupersonicEvents.onInterstitialReadyEvent += InterstitialReadyEvent;
		SupersonicEvents.onInterstitialLoadFailedEvent += InterstitialLoadFailedEvent;
		SupersonicEvents.onInterstitialShowSuccessEvent += InterstitialShowSuccessEvent;
		SupersonicEvents.onInterstitialShowFailedEvent += InterstitialShowFailEvent;
		SupersonicEvents.onInterstitialClickEvent += InterstitialAdClickedEvent;
		SupersonicEvents.onInterstitialOpenEvent += InterstitialAdOpenedEvent;
		SupersonicEvents.onInterstitialCloseEvent += InterstitialAdClosedEvent;
	}

	/// <summary>
	/// Each removal mirrors a subscription in OnEnable. The events are static, so a handler left
	/// attached would keep this component referenced and invoked after it is disabled.
	/// </summary>
	void OnDisable() {
		SupersonicEvents.onInterstitialInitSuccessEvent -= InterstitialInitSuccessEvent;
		SupersonicEvents.onInterstitialInitFailedEvent -= InterstitialInitFailEvent;
		SupersonicEvents.onInterstitialReadyEvent -= InterstitialReadyEvent;
		SupersonicEvents.onInterstitialLoadFailedEvent -= InterstitialLoadFailedEvent;
		SupersonicEvents.onInterstitialShowSuccessEvent -= InterstitialShowSuccessEvent;
		SupersonicEvents.onInterstitialShowFailedEvent -= InterstitialShowFailEvent;
		SupersonicEvents.onInterstitialClickEvent -= InterstitialAdClickedEvent;
		SupersonicEvents.onInterstitialOpenEvent -= InterstitialAdOpenedEvent;
		SupersonicEvents.onInterstitialCloseEvent -= InterstitialAdClosedEvent;
	}



	void InterstitialInitSuccessEvent(){
	}

	void InterstitialInitFailEvent(SupersonicError error){
	}

	void InterstitialLoadFailedEvent(SupersonicError error){
	}

	void InterstitialShowSuccessEvent(){
	}

	void InterstitialShowFailEvent(SupersonicError error){
	}

	void ISAvailability(bool available) {
	}

	void InterstitialAdClickedEvent() {
	}

	void InterstitialAdClosedEvent() {
	}

	void InterstitialInitFailEvent() {
	}

	void InterstitialReadyEvent() {
	}

	void InterstitialAdOpenedEvent() {
	}

	public void onInterstitialReady(){
	}

	/// <summary>
	/// This only starts a load. The outcome arrives later through the ready or load-failed events.
	/// </summary>
	public void CheckInterstitial(){
        //#1 NO AD
        if (GameManager.instance.noAdPurchased)
            return;
		//try to load
		Supersonic.Agent.loadInterstitial();
	}

	public void ShowInterstitial(){

        //#2 NO AD
        if (GameManager.instance.noAdPurchased)
            return;

        // When no ad has finished loading, the call does nothing, with no retry or error.
        // "DefaultInterstitial" is the placement name passed to the agent.
        if (Supersonic.Agent.isInterstitialReady()) {
			Supersonic.Agent.showInterstitial("DefaultInterstitial");
		}
	}
}
