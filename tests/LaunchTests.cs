/*
 * Checks a cold launch end to end. It starts the ad agent, activates Play Games and confirms no
 * one is signed in, then launches the scene. It asserts the START state, zeroed labels, the retry
 * text, a ready store, rewarded video and a signed-in user.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMainPanelInStartAndStartsTheStoreTheAdsAndTheSignIn()
    {
        Supersonic.Agent.start();
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration());
        PlayGamesPlatform.Activate();
        Assert.False(Social.localUser.authenticated);

        MainScene scene = Play.Launch();

        Assert.Equal(GameState.START, scene.gm.gState);
        Assert.Contains("LvText: 0", scene.Texts());
        Assert.Contains("GemText: 0", scene.Texts());
        Assert.Equal("Tap To Retry", scene.lm.TapToRetryText.text);
        Assert.True(scene.purchaser.CheckPurchaser());
        Assert.True(Supersonic.Agent.isRewardedVideoAvailable());
        Assert.True(Social.localUser.authenticated);
    }
}
