// The host: builds the scene, runs the frame loop and turns typed lines into the player's input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One simulated frame at 60 fps, about 0.0167 s; the wait command turns seconds into frames
    /// with it.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        PlayerLoop.Reset();
        MainScene scene = MainScene.Build();
        // Three frames run before the first line is read, so the first command meets a scene that
        // has already updated.
        for (int i = 0; i < 3; i++)
        {
            PlayerLoop.Frame(FrameTime);
        }
        string line;
        // HasQuit is tested before reading, so after quit no further line is read; a null line,
        // the end of input, also ends the loop.
        while (!PlayerLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            // As in the engine, a handler that throws is reported and the game goes on.
            try
            {
                Run(scene, line.Trim());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // Every line, even an empty one or one whose handler threw, is followed by exactly one
            // frame.
            PlayerLoop.Frame(FrameTime);
        }
        PlayerLoop.Quit();
    }

    // One command; what it sets happens in the frame that follows.
    static void Run(MainScene scene, string line)
    {
        // At most two parts, the command and all the rest, so "click Play Button" gives arg "Play
        // Button".
        string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                break;
            case "click":
                if (!MainScene.Click(arg))
                {
                    Console.WriteLine("no active button or toggle: " + arg);
                }
                break;
            case "tap":
                // The centre of the screen, e.g. (540, 960) on a 1080 by 1920 screen.
                Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                break;
            case "pause":
                PlayerLoop.Pause();
                break;
            case "resume":
                PlayerLoop.Resume();
                break;
            case "wait":
                // The frame after every command counts as the last of these.
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait needs seconds: " + arg);
                    break;
                }
                // Example: "wait 0.5" gives n = 30, so 29 frames run here and the frame after the
                // command is the 30th; 0 or a negative value adds none.
                for (int n = (int)Math.Round(seconds / FrameTime); n > 1 && !PlayerLoop.HasQuit; n--)
                {
                    PlayerLoop.Frame(FrameTime);
                }
                break;
            case "show":
                foreach (string text in scene.Texts())
                {
                    Console.WriteLine(text);
                }
                break;
            case "find":
                GameObject go = MainScene.FindActive(arg);
                if (go == null)
                {
                    Console.WriteLine("no active object: " + arg);
                }
                else
                {
                    Console.WriteLine(arg + " position " + Format(go.transform.position) + " rotation " + Format(go.transform.rotation.eulerAngles));
                }
                break;
            case "answer":
                // The player's answer to the next native rate dialogs: YES, NO, LATER or FORTH.
                AndroidDialogResult a;
                // Case is ignored, so "yes" and "YES" both work.
                if (!Enum.TryParse(arg, true, out a))
                {
                    Console.WriteLine("answer needs YES, NO, LATER or FORTH: " + arg);
                    break;
                }
                NativeDialogAnswer.Android = a;
                // The cast goes by number, so it depends on IOSDialogResult listing YES, NO,
                // LATER, FORTH in the same order as AndroidDialogResult.
                NativeDialogAnswer.IOS = (IOSDialogResult)a;
                break;
            case "quit":
                PlayerLoop.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static string Format(Vector3 v)
    {
        // Invariant culture and two decimals, e.g. (1.00, -2.50, 0.00), so the output is the same
        // on every locale.
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
    }
}
