// Rules the runs rest on: the ending trunk silhouette, the palettes per skin, the language lookups,
// the recolours and their fade times, the staggered trunk growth.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Floats match within 0.001 either way to absorb rounding in scale and timing sums.
    /// </summary>
    static void Near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.001f, expected + 0.001f);
    }

    /// <summary>
    /// Colours match when GradientBase.GetDiff is under 1e-6; the message shows both.
    /// </summary>
    static void Near(Color expected, Color actual)
    {
        Assert.True(GradientBase.GetDiff(expected, actual) < 1e-6f, expected + " != " + actual);
    }

    [Fact]
    public void TrunkScaleFollowsTheSkinsPartsFromStartToEnd()
    {
        // Arguments read as skin, trunk index, trunk count; each skin maps to a row of part
        // weights.
        EndingTrunkSizer sizer = Play.Launch().gm.trunkSizer;

        // Skin 1 (row 0, parts 0.1 and 0.8 of 0.9): 0.1 at the ground, 0.8 where part 0 ends, 1.5 at the top.
        Near(0.1f, sizer.GetTrunkScaleFactor(1, 0, 18));
        Near(0.8f, sizer.GetTrunkScaleFactor(1, 2, 18));
        Near(1.5f, sizer.GetTrunkScaleFactor(1, 18, 18));
        // Skin 2 (row 1, weights of 1.4): half-way is where part 2 (1.2 to 1.6) ends.
        Near(1.6f, sizer.GetTrunkScaleFactor(2, 10, 20));
        // Skin 8 (row 4) is symmetric: a bulge at each end, narrow in the middle.
        for (int i = 0; i <= 10; i++)
        {
            // Index i from the bottom and 20 − i from the top give the same scale for i from 0 to
            // 10.
            Near(sizer.GetTrunkScaleFactor(8, i, 20), sizer.GetTrunkScaleFactor(8, 20 - i, 20));
        }
        // The middle of 20 is the narrow waist at 0.5.
        Near(0.5f, sizer.GetTrunkScaleFactor(8, 10, 20));
        // Skin 5 (row 3, total 1.0) right after skin 8 (total 1.2): half-way is inside part 2 (0.4 to 0.7).
        Near(0.55f, sizer.GetTrunkScaleFactor(5, 10, 20));
    }

    [Fact]
    public void EachSkinTakesItsOwnPalette()
    {
        MainScene s = Play.Launch();
        // Each background pair must be two neighbouring palette entries, even index on top and the
        // next at the bottom.
        var backgrounds = new (int skin, Color[] palette)[]
        {
            (1, ColorManager.g_colors), (2, ColorManager.gradients_Spring), (3, ColorManager.gradients_Summer),
            (4, ColorManager.gradients_Autumn), (5, ColorManager.gradients_Winter), (11, ColorManager.gradients_Money),
        };
        foreach (var b in backgrounds)
        {
            ColorManager.GetBackgroundGradient(b.skin, s.gm.gameMainColor, out Color top, out Color bottom);
            Assert.Contains(Enumerable.Range(0, b.palette.Length / 2), i => b.palette[2 * i] == top && b.palette[2 * i + 1] == bottom);
        }

        ColorManager c = s.gm.clrm;
        // The main colour is gameMainColor lerped toward some palette entry by the skin's power;
        // skins 6 and 9 share superlong_Power and 11 uses winter_Power.
        var mains = new (int skin, Color[] palette, float power)[]
        {
            (1, ColorManager.g_gradients, c.russOrgColorPower), (2, ColorManager.gradients_Spring, c.spring_Power),
            (3, ColorManager.gradients_Summer, c.summer_Power), (4, ColorManager.gradients_Autumn, c.autumn_Power),
            (5, ColorManager.gradients_Winter, c.winter_Power), (6, ColorManager.g_gradients, c.superlong_Power), (9, ColorManager.gradients_Gingko, c.superlong_Power),
            (11, ColorManager.gradients_Money, c.winter_Power),
        };
        foreach (var m in mains)
        {
            Color main = s.gm.gameMainColor;
            Color got = c.GetMainColor(m.skin);
            Assert.Contains(m.palette, p => GradientBase.GetDiff(Color.Lerp(main, p, m.power), got) < 1e-6f);
        }
    }

    [Fact]
    public void LanguageLookupsNameTheCollectiblesAndTheBest()
    {
        MainScene s = Play.Launch();
        LanguageManager lm = s.lm;
        Assert.Equal("Sparrow", lm.GetCollectibleName(301));
        Assert.Equal("UFO", lm.GetCollectibleName(603));
        // An unknown id gives an empty name instead of throwing.
        Assert.Equal("", lm.GetCollectibleName(999));
        Assert.Equal("{0} on a Branch", lm.GetCollectibleModifier(CollectibleType.BRANCH_FLY));
        // A bare {0} leaves the name unmodified for camera types.
        Assert.Equal("{0}", lm.GetCollectibleModifier(CollectibleType.CAM_HORIZONTAL));
        Assert.Equal("{0} on a Trunk", lm.GetCollectibleModifier(CollectibleType.TRUNK_VERTICAL));
        Assert.Equal("{0} on a Tree", lm.GetCollectibleModifier(CollectibleType.TRUNK_FLY));

        lm.CycleLanguage();
        Assert.Equal("참새", lm.GetCollectibleName(301));

        // Every language names every collectible of the scene and keeps the best score's {0}.
        for (int n = 0; n < 8; n++)
        {
            // Eight more cycles after Korean make nine, back to English, which the Sparrow check
            // after the loop confirms.
            lm.CycleLanguage();
            Assert.All(s.cllcm.collectibles, c => Assert.NotEqual("", lm.GetCollectibleName(c.characterId)));
            Assert.All(Enum.GetValues(typeof(CollectibleType)).Cast<CollectibleType>(), t => Assert.Contains("{0}", lm.GetCollectibleModifier(t)));
            // The game-over rate text must keep {0} for the best score in every language.
            Assert.Contains("{0}", lm.SetGameOverRateText(false));
        }
        Assert.Equal("Sparrow", lm.GetCollectibleName(301));
    }

    [Fact]
    public void SummerRecolourMovesBySummerPowerWhenFarAndFullyWhenCloseAndFadesTakeTheirOwnTime()
    {
        MainScene s = Play.Launch();
        // Waits 1.2 s so any fade running at launch has ended before the colours are sampled.
        Play.Wait(1.2f);
        GradientBase gb = s.gm.gb;
        Mesh mesh = gb.GetComponent<MeshFilter>().mesh;

        // Vertex 1 holds the top colour and vertex 0 the bottom, as the checks read them.
        Color from = mesh.colors[1], fromBottom = mesh.colors[0];
        // The complement exceeds summer_Threshold, so skin 3 moves only by summer_Power: top and
        // bottom stop at Lerp(start, target, summer_Power).
        Color far = new Color(1f - from.r, 1f - from.g, 1f - from.b, 1f);
        Assert.True(GradientBase.GetDiff(from, far) > gb.summer_Threshold);
        gb.ReColor(3, from, far, Color.black);
        Play.Wait(1.2f);
        Near(Color.Lerp(from, far, gb.summer_Power), mesh.colors[1]);
        Near(Color.Lerp(fromBottom, Color.black, gb.summer_Power), mesh.colors[0]);

        from = mesh.colors[1];
        // Moving blue by 0.1 stays under the threshold, so this recolour goes fully to close and
        // black.
        Color close = new Color(from.r, from.g, Mathf.Clamp01(from.b + (from.b > 0.5f ? -0.1f : 0.1f)), 1f);
        Assert.True(GradientBase.GetDiff(from, close) < gb.summer_Threshold);
        gb.ReColor(3, from, close, Color.black);
        Play.Wait(1.2f);
        Near(close, mesh.colors[1]);
        Near(Color.black, mesh.colors[0]);

        // The game-over fade lasts gameOver_changeTime, not changeTime: half-way after half of it.
        gb.gameOver_changeTime = 2f * gb.changeTime;
        from = mesh.colors[1];
        gb.GameOverColor(far, Color.black);
        // After changeTime, half of gameOver_changeTime, the top sits halfway, Lerp(from, far,
        // 0.5), checked with a looser 0.001.
        Play.Wait(gb.changeTime);
        Assert.True(GradientBase.GetDiff(Color.Lerp(from, far, 0.5f), mesh.colors[1]) < 0.001f);
    }

    [Fact]
    public void ATwoTrunkScoreGrowsItsSecondTrunkLater()
    {
        MainScene s = Play.Launch();
        Play.Click("StartButton");
        // Pool 0's effects; grown lists the heights of active children, lowest first.
        Transform effects = s.gm.trunkEffectPools[0].transform;
        Func<float[]> grown = () => Enumerable.Range(0, effects.childCount).Select(i => effects.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.localPosition.y).OrderBy(y => y).ToArray();

        // Two trunks: none visible at 0.2 s, the first at 1 − 0.49 by 0.5 s, the second at 2 −
        // 0.49 by 0.9 s, so the second trails the first.
        s.gm.Score(2);
        Play.Wait(0.2f);
        Assert.Empty(grown());
        Play.Wait(0.3f);
        Assert.Equal(new[] { 1f - 0.49f }, grown());
        Play.Wait(0.4f);
        Assert.Equal(new[] { 1f - 0.49f, 2f - 0.49f }, grown());
    }
}
