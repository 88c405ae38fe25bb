// Stand-in for the Supersonic ad SDK (Supersonic.Agent): the ad service, with no real ad. After
// init a rewarded video is always available and an interstitial is ready once loaded; showing one
// raises, at once, the events the SDK raises for a watched ad. The offerwall opens and closes and
// credits nothing. Everything is printed.
public class Supersonic
{
    private static readonly Supersonic agent = new Supersonic();

    private bool rewardedVideoInitialized;
    private bool interstitialInitialized;
    private bool offerwallInitialized;
    private bool interstitialReady;

    private Supersonic()
    {
    }

    public static Supersonic Agent
    {
        get { return agent; }
    }

    // A new session: nothing is initialized or loaded yet.
    public void start()
    {
        rewardedVideoInitialized = false;
        interstitialInitialized = false;
        offerwallInitialized = false;
        interstitialReady = false;
        UnityEngine.Debug.Log("[Ads] agent started");
    }

    public void initRewardedVideo(string appKey, string userId)
    {
        rewardedVideoInitialized = true;
        UnityEngine.Debug.Log("[Ads] rewarded video initialized; a video is available");
        // Both events reach their handlers before this call returns, so only handlers added
        // earlier see them; the SDK itself reports init through callbacks from the device that
        // arrive on a later frame.
        SupersonicEvents.RaiseRewardedVideoInitSuccess();
        SupersonicEvents.RaiseVideoAvailabilityChanged(true);
    }

    public void initInterstitial(string appKey, string userId)
    {
        interstitialInitialized = true;
        UnityEngine.Debug.Log("[Ads] interstitial initialized");
        SupersonicEvents.RaiseInterstitialInitSuccess();
    }

    public void initOfferwall(string appKey, string userId)
    {
        offerwallInitialized = true;
        UnityEngine.Debug.Log("[Ads] offerwall initialized");
        SupersonicEvents.RaiseOfferwallInitSuccess();
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoInitialized;
    }

    public void showRewardedVideo(string placementName)
    {
        if (!rewardedVideoInitialized)
        {
            UnityEngine.Debug.Log("[Ads] rewarded video " + placementName + " not shown: none available");
            return;
        }
        UnityEngine.Debug.Log("[Ads] rewarded video shown (placement " + placementName + "), watched to the end");
        // Opened, start, end, rewarded and closed all fire in this order within this call, whereas
        // the SDK delivers them from the device over later frames.
        SupersonicEvents.RaiseRewardedVideoAdOpened();
        SupersonicEvents.RaiseVideoStart();
        SupersonicEvents.RaiseVideoEnd();
        SupersonicEvents.RaiseRewardedVideoAdRewarded(new SupersonicPlacement(placementName));
        SupersonicEvents.RaiseRewardedVideoAdClosed();
    }

    public void loadInterstitial()
    {
        if (!interstitialInitialized)
        {
            UnityEngine.Debug.Log("[Ads] interstitial not loaded: not initialized");
            SupersonicEvents.RaiseInterstitialLoadFailed(new SupersonicError(-1, "Interstitial not initialized"));
            return;
        }
        interstitialReady = true;
        UnityEngine.Debug.Log("[Ads] interstitial loaded");
        SupersonicEvents.RaiseInterstitialReady();
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    // A shown interstitial is used up: the next one must be loaded again.
    public void showInterstitial(string placementName)
    {
        if (!interstitialReady)
        {
            UnityEngine.Debug.Log("[Ads] interstitial " + placementName + " not shown: none loaded");
            SupersonicEvents.RaiseInterstitialShowFailed(new SupersonicError(-1, "No interstitial loaded"));
            return;
        }
        interstitialReady = false;
        UnityEngine.Debug.Log("[Ads] interstitial shown (placement " + placementName + ") and closed");
        SupersonicEvents.RaiseInterstitialOpen();
        SupersonicEvents.RaiseInterstitialShowSuccess();
        SupersonicEvents.RaiseInterstitialClose();
    }

    public void showOfferwall()
    {
        if (!offerwallInitialized)
        {
            UnityEngine.Debug.Log("[Ads] offerwall not shown: not initialized");
            SupersonicEvents.RaiseOfferwallShowFail(new SupersonicError(-1, "Offerwall not initialized"));
            return;
        }
        UnityEngine.Debug.Log("[Ads] offerwall opened and closed; nothing credited");
        SupersonicEvents.RaiseOfferwallOpened();
        SupersonicEvents.RaiseOfferwallClosed();
    }
}
