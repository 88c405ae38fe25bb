// Stand-in for the native dialogs of Android Native and iOS Native (the player's answer): each
// dialog is printed and recorded in Shown; its answer, the one chosen here by the host or a test
// (read when the answer is given), comes on the next engine frame, after the caller has attached
// its handler.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeDialogAnswer
{
    // The answer the player gives to the next Android / iOS rate dialogs.
    public static AndroidDialogResult Android = AndroidDialogResult.LATER;
    public static IOSDialogResult IOS = IOSDialogResult.LATER;

    // Every dialog shown, as "Kind: title".
    public static readonly List<string> Shown = new List<string>();

    internal static void Show(string kind, string title, string message, string buttons, Action answer)
    {
        Shown.Add(kind + ": " + title);
        Debug.Log("[Dialog] " + kind + " \"" + title + "\": " + message + " [" + buttons + "]");
        GameObject holder = new GameObject("NativeDialog " + kind);
        holder.AddComponent<NativeDialogRunner>().answer = answer;
    }
}

// The dialog on screen: answers in its first Update (the frame after it was shown) and goes away.
internal sealed class NativeDialogRunner : MonoBehaviour
{
    internal Action answer;

    private void Update()
    {
        Action a = answer;
        answer = null;
        Destroy(gameObject);
        if (a != null)
        {
            a();
        }
    }
}
