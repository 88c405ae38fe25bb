/*
 * Keeps one scene-persistent object that schedules and cancels local notifications on iOS or
 * Android. Awake enforces a single instance and starts downloading the reminder text. DoLocalPush
 * later reads that text, falling back to a fixed default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class LocalPushManager : MonoBehaviour
{
    /// <summary>
    /// Set by both Awake and the Instance getter; the first component to claim it wins, and later
    /// copies destroy themselves in Awake.
    /// </summary>
    static private LocalPushManager instance;
    IEnumerator getShareMessage;
    private string shareMsg;
    private string defaultMsg = "Come and plant your tree!";

    private void Awake()
    {
        // A second copy, such as one from reloading a scene that holds one, removes its whole
        // GameObject and starts no second download.
        if (null != instance && this != instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        getShareMessage = GetShareMessage();
        StartCoroutine(getShareMessage);
    }

    static public LocalPushManager Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(LocalPushManager)) as LocalPushManager;
            }
            // No live instance exists, so a new GameObject is made; AddComponent runs Awake, which
            // also assigns instance.
            if (null == instance)
            {
                GameObject obj = new GameObject();
                instance = obj.AddComponent<LocalPushManager>();
                instance.name = "LocalPushManager";
            }
            return instance;
        }
    }

    public void ReserveLocalPush(string title, string message, int second, bool sound = true)
    {
        // On any other platform, such as the editor, nothing is scheduled.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The iOS call takes no title; the fire time is counted from now, so 86400 means this
            // time tomorrow.
            ISN_LocalNotification notification = new ISN_LocalNotification(DateTime.Now.AddSeconds(second), message, sound);
            notification.Schedule();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(second), title, message,sound, NotificationIcon.Message);
        }
    }

    public void CancelLocalPush()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.CancelAllLocalNotifications();
            // Also resets the app icon badge count to zero.
            IOSNativeUtility.SetApplicationBagesNumber(0);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            NotificationManager.CancelAll();
        }
    }

    private IEnumerator GetShareMessage()
    {
        WWW w = new WWW("https://downloads.example/SpinTree/pushmsg1.txt");
        yield return w;
        // On a failed request the fixed text is stored, so shareMsg does not stay null.
        if (w.error == null)
        {
            shareMsg = w.text;
        }
        else
        {
            shareMsg = defaultMsg;
        }
    }
    
    /// <summary>
    /// Cancels first so only one reminder is ever pending; each call replaces the earlier one.
    /// shareMsg stays null until GetShareMessage finishes, so a call made before the download
    /// completes passes the default text.
    /// </summary>
    public void DoLocalPush()
    {
        CancelLocalPush();
        // 86400 seconds is 24 hours.
        ReserveLocalPush ("SpinTree", shareMsg ?? defaultMsg, 86400, true);
    }
}
