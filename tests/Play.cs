// Drives MainScene as the host does: a fresh persistent-data folder, the scene, frames of 1/60 s.
using System;
using System.IO;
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
}
