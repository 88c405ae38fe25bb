/*
 * Listens to the Supersonic offerwall events while enabled and opens the offerwall on request.
 * Handlers are added in OnEnable and removed in OnDisable, so the static event fields stop
 * referring to this component when it is disabled or destroyed. ShowOfferwall is the only public
 * entry point and forwards to Supersonic.Agent.showOfferwall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OfferwallScript : MonoBehaviour
{
    void OnEnable()
    {
        // For event receiver
        SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
        SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
        SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
        SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;
    }

    // Unsubscribing the delegates
    void OnDisable()
    {
        // For event receiver
        SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
        SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
        SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
        SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
        SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
        SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;
    }

    void OfferwallInitSuccessEvent()
    {
    }
    void OfferwallInitFailEvent(SupersonicError error)
    {
    }
    void OfferwallOpenedEvent()
    {
    }
    void OfferwallShowFailEvent(SupersonicError error)
    {
    }
    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
    }
    void GetOfferwallCreditsFailEvent(SupersonicError error)
    {
    }
    void OfferwallClosedEvent()
    {
    }
    public void ShowOfferwall()
    {
        Supersonic.Agent.showOfferwall();
    }
}
