// Drives MainScene as the host does: a fresh persistent-data folder, the scene, frames of 1/60 s.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public const float FrameTime = 1f / 60f;

    // A new data folder for a first launch; the same folder again for a relaunch.
    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    // Where the game keeps its save.
    public static string SavePath(string dataFolder)
    {
        return Path.Combine(dataFolder, "playerInfo.dat");
    }

    public static MainScene Launch(string dataFolder = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataFolder ?? NewDataFolder());
        PlayerLoop.Reset();
        MainScene scene = MainScene.Build();
        Frames(3);
        return scene;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame(FrameTime);
        }
    }

    public static void Wait(float seconds)
    {
        Frames((int)Math.Round(seconds / FrameTime));
    }

    public static void Click(string path)
    {
        Assert.True(MainScene.Click(path), "nothing to click: " + path);
        Frames(1);
    }

    public static bool Shown(string path)
    {
        return MainScene.FindActive(path) != null;
    }

    // Forgets Purchaser's static store: the next scene starts one of its own (as at a process start),
    // without an earlier test's receipts.
    public static void ForgetStore()
    {
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static float Yaw(Vector3 p) { return (float)(Math.Atan2(p.x, p.z) * 180 / Math.PI); }

    // The current target: the highest active one (the last one may still be disappearing).
    public static Energy Target(MainScene s)
    {
        return s.em.GetComponentsInChildren<Energy>().Where(e => e.gameObject.activeInHierarchy).OrderByDescending(e => e.transform.position.y).First();
    }

    // Degrees the marker still has to turn, in its spin direction, to point at the target.
    public static float Ahead(MainScene s)
    {
        float d = Mathf.DeltaAngle(Yaw(s.gm.marker.transform.position), Yaw(Target(s).transform.position));
        return s.bud.isCWTurn ? d : -d;
    }

    public static void Tap()
    {
        Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Frames(1);
    }

    // Taps so that the marker is `shortOf` degrees before the target in the frame that reads the
    // tap (the bud turns before GameManager reads it): a frame of the needed length, before the tap's
    // frame or as it, lines it up.
    // 0 is a clean hit, a few degrees a hit, 60 a miss; a run that fails first gets no tap.
    public static void TapAt(MainScene s, float shortOf, Action beforeTap = null)
    {
        for (int i = 0; i < 1000 && !s.gm.blockPanel.activeSelf; i++)
        {
            float step = s.bud.runtimeSpeed * FrameTime;
            float rem = Ahead(s) - shortOf;
            if (rem > 0f && rem <= 2 * step)
            {
                if (rem > step)
                {
                    PlayerLoop.Frame((rem - step) / s.bud.runtimeSpeed);
                    rem = step;
                }
                beforeTap?.Invoke();
                Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
                PlayerLoop.Frame(rem / s.bud.runtimeSpeed);
                return;
            }
            Frames(1);
        }
        Assert.True(s.gm.blockPanel.activeSelf, "the marker never came to the target");
    }

    // One try from START to END: `hits` clean hits, then a tap off the target once the hit one is gone.
    public static void FailRun(MainScene s, int hits = 0)
    {
        Click("StartButton");
        for (int i = 0; i < hits; i++)
        {
            TapAt(s, 0f);
            Wait(0.4f);
        }
        TapAt(s, 60f);
        Wait(2f);
        Assert.Equal(GameState.END, s.gm.gState);
        Assert.True(s.gm.score >= hits, "a hit missed");
    }
}
