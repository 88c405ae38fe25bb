// Stand-in for Android Native's dialogs (AndroidMessage, AndroidRateUsPopUp, AndroidDialogResult):
// shown through NativeDialogAnswer, answered on the next frame. Rating opens the store address.
using System;
using UnityEngine;

public enum AndroidDialogResult
{
    YES,
    NO,
    LATER,
    FORTH
}

public class AndroidMessage
{
    public event Action OnComplete;

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage dialog = new AndroidMessage();
        NativeDialogAnswer.Show("AndroidMessage", title, message, "Ok", () =>
        {
            Debug.Log("[Dialog] AndroidMessage \"" + title + "\" closed");
            if (dialog.OnComplete != null)
            {
                dialog.OnComplete();
            }
        });
        return dialog;
    }
}

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    /// <summary>
    /// No dialog appears in this stub; the answer set in NativeDialogAnswer.Android arrives on the
    /// next frame, where Android Native waits for the player.
    /// </summary>
    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        AndroidRateUsPopUp dialog = new AndroidRateUsPopUp();
        NativeDialogAnswer.Show("AndroidRateUsPopUp", title, message, yes + " | " + later + " | " + no, () =>
        {
            AndroidDialogResult result = NativeDialogAnswer.Android;
            Debug.Log("[Dialog] AndroidRateUsPopUp \"" + title + "\" answered " + result);
            if (result == AndroidDialogResult.YES)
            {
                Application.OpenURL(url);
            }
            if (dialog.ActionComplete != null)
            {
                dialog.ActionComplete(result);
            }
        });
        return dialog;
    }
}
