// Stand-in for iOS Native's dialogs (IOSMessage, IOSRateUsPopUp, IOSDialogResult): shown through
// NativeDialogAnswer, answered on the next frame.
using System;
using UnityEngine;

public enum IOSDialogResult
{
    YES,
    NO,
    LATER,
    FORTH
}

public class IOSMessage
{
    public event Action OnComplete;

    public static IOSMessage Create(string title, string message)
    {
        IOSMessage dialog = new IOSMessage();
        NativeDialogAnswer.Show("IOSMessage", title, message, "Ok", () =>
        {
            Debug.Log("[Dialog] IOSMessage \"" + title + "\" closed");
            if (dialog.OnComplete != null)
            {
                dialog.OnComplete();
            }
        });
        return dialog;
    }
}

public class IOSRateUsPopUp
{
    public event Action<IOSDialogResult> OnComplete;

    /// <summary>
    /// No dialog appears in this stub; the result is whatever NativeDialogAnswer.IOS holds on the
    /// next frame, not the player's tap.
    /// </summary>
    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
    {
        IOSRateUsPopUp dialog = new IOSRateUsPopUp();
        NativeDialogAnswer.Show("IOSRateUsPopUp", title, message, rate + " | " + remind + " | " + declined, () =>
        {
            IOSDialogResult result = NativeDialogAnswer.IOS;
            Debug.Log("[Dialog] IOSRateUsPopUp \"" + title + "\" answered " + result);
            if (dialog.OnComplete != null)
            {
                dialog.OnComplete(result);
            }
        });
        return dialog;
    }
}
