/*
 * Grants rewards for rewarded videos, reached through the Supersonic SDK events, based on the
 * placement each video was shown with. Handlers are added in OnEnable and removed in OnDisable,
 * matching the offerwall script. ShowRewardVideo and ShowFreeTrialRewardVideo open videos with the
 * two placement names that the reward handler switches on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VideoScript : MonoBehaviour
{
    #region GameManager
    void OnEnable()
    {
        // For event receiver
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    // Unsubscribing the delegates
    void OnDisable()
    {
        // For event receiver
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }
    #endregion

    
    void RewardedVideoInitSuccessEvent()
    {
    }
    void RewardedVideoInitFailEvent(SupersonicError error)
    {
    }
    void RewardedVideoAdOpenedEvent()
    {
    }
    void RewardedVideoAdClosedEvent()
    {
    }
    void VideoAvailabilityChangedEvent(bool available)
    {
    }
    void VideoStartEvent()
    {
    }
    void VideoEndEvent()
    {
    }
    void RewardedVideoAdRewardedEvent(SupersonicPlacement plc)
    {
        string plcName = plc.getPlacementName();
        // Placement names must match the strings passed to showRewardedVideo below; any other name
        // grants nothing.
        switch (plcName)
        {
            case "DefaultRewardedVideo":

                // A default video awards the skin manager's reward quantity of gems and sets
                // isPassInterstitial on the UI manager.
                UIManager.instance.ShowGetGem(GameManager.instance.skinm.rewardQty);

                UIManager.instance.isPassInterstitial = true;

                break;

            case "Game_Over":
                // A game-over video applies the skin chosen in the UI as the trunk skin, flags it
                // as a free try, shows the notice and records today's free skin in TimeManager.
                int tmpSkinIdx = UIManager.instance.tempSelectedSkinIdx;

                GameManager.instance.selectTrunkSkin = tmpSkinIdx;
                GameManager.instance.isInFreeTrySkin = true;

                Notice.instance.ShowFreeSkin(tmpSkinIdx);

                TimeManager.instance.SetTodayFreeSkin();


                break;

            default:

                break;
        }
    }
    #region Called by other scripts
    public void ShowRewardVideo()
    {
        // This placement name selects the gem reward in RewardedVideoAdRewardedEvent.
        Supersonic.Agent.showRewardedVideo("DefaultRewardedVideo");
    }

    public void ShowFreeTrialRewardVideo()
    {
        // This placement name selects the free skin trial in RewardedVideoAdRewardedEvent.
        Supersonic.Agent.showRewardedVideo("Game_Over");
    }
    #endregion
}
