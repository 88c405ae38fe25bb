// Stand-in for the Supersonic ad SDK: SupersonicEvents, the static events the SDK raises. A handler
// whose object has been destroyed (a scene that is gone) is skipped.
using System;
using System.Collections.Generic;

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;

    public static event Action onInterstitialInitSuccessEvent;
    public static event Action<SupersonicError> onInterstitialInitFailedEvent;
    public static event Action onInterstitialReadyEvent;
    public static event Action<SupersonicError> onInterstitialLoadFailedEvent;
    public static event Action onInterstitialShowSuccessEvent;
    public static event Action<SupersonicError> onInterstitialShowFailedEvent;
    public static event Action onInterstitialClickEvent;
    public static event Action onInterstitialOpenEvent;
    public static event Action onInterstitialCloseEvent;

    public static event Action onOfferwallInitSuccessEvent;
    public static event Action<SupersonicError> onOfferwallInitFailEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<SupersonicError> onOfferwallShowFailEvent;
    public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

    internal static void RaiseRewardedVideoInitSuccess() => Raise(onRewardedVideoInitSuccessEvent);
    internal static void RaiseRewardedVideoAdOpened() => Raise(onRewardedVideoAdOpenedEvent);
    internal static void RaiseRewardedVideoAdRewarded(SupersonicPlacement placement) => Raise(onRewardedVideoAdRewardedEvent, placement);
    internal static void RaiseRewardedVideoAdClosed() => Raise(onRewardedVideoAdClosedEvent);
    internal static void RaiseVideoAvailabilityChanged(bool available) => Raise(onVideoAvailabilityChangedEvent, available);
    internal static void RaiseVideoStart() => Raise(onVideoStartEvent);
    internal static void RaiseVideoEnd() => Raise(onVideoEndEvent);
    internal static void RaiseInterstitialInitSuccess() => Raise(onInterstitialInitSuccessEvent);
    internal static void RaiseInterstitialReady() => Raise(onInterstitialReadyEvent);
    internal static void RaiseInterstitialLoadFailed(SupersonicError error) => Raise(onInterstitialLoadFailedEvent, error);
    internal static void RaiseInterstitialShowSuccess() => Raise(onInterstitialShowSuccessEvent);
    internal static void RaiseInterstitialShowFailed(SupersonicError error) => Raise(onInterstitialShowFailedEvent, error);
    internal static void RaiseInterstitialOpen() => Raise(onInterstitialOpenEvent);
    internal static void RaiseInterstitialClose() => Raise(onInterstitialCloseEvent);
    internal static void RaiseOfferwallInitSuccess() => Raise(onOfferwallInitSuccessEvent);
    internal static void RaiseOfferwallOpened() => Raise(onOfferwallOpenedEvent);
    internal static void RaiseOfferwallClosed() => Raise(onOfferwallClosedEvent);
    internal static void RaiseOfferwallShowFail(SupersonicError error) => Raise(onOfferwallShowFailEvent, error);

    private static void Raise(Action e)
    {
        if (e == null)
        {
            return;
        }
        foreach (Action handler in e.GetInvocationList())
        {
            if (Alive(handler))
            {
                handler();
            }
        }
    }

    private static void Raise<T>(Action<T> e, T arg)
    {
        if (e == null)
        {
            return;
        }
        foreach (Action<T> handler in e.GetInvocationList())
        {
            if (Alive(handler))
            {
                handler(arg);
            }
        }
    }

    private static bool Alive(Delegate handler)
    {
        UnityEngine.Object owner = handler.Target as UnityEngine.Object;
        // A handler whose target is no Unity object (a static method or a plain C# object) always
        // runs. One whose target is a Unity object runs only while that object tests unequal to
        // null, which stops for a destroyed one. The SDK's own events call every subscriber,
        // destroyed or not.
        return ReferenceEquals(owner, null) || owner != null;
    }
}
