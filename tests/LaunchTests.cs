using System.Linq;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMainPanelInStartWithScoreZero()
    {
        MainScene scene = Play.Launch();

        Assert.Equal(GameState.START, scene.gm.gState);
        Assert.Contains("LvText: 0", scene.Texts());
        Assert.Contains("GemText: 0", scene.Texts());
        Assert.Equal("Tap To Retry", scene.lm.TapToRetryText.text);
    }
}
