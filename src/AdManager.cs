using UnityEngine;
using System;

public class AdManager : MonoBehaviour
{
    InterstitialScript m_interstitialScript;

    //싱글턴, 최초실행되는 인스턴스
    public static AdManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }

        m_interstitialScript = GetComponent<InterstitialScript>();
    }

    void Start()
    {
        //게임 시작 3초후에 요청
        Invoke("OnDelayRequest", 3.0f);

        Supersonic.Agent.start();
        var userId = SystemInfo.deviceUniqueIdentifier;

        string supersonicApplicationKeyToUse = "YOUR_APPLICATION_KEY";

#if UNITY_ANDROID
        // Android
        supersonicApplicationKeyToUse = "YOUR_SUPERSONIC_APP_KEY";
#endif
        Supersonic.Agent.initRewardedVideo(supersonicApplicationKeyToUse, userId);
        Supersonic.Agent.initInterstitial(supersonicApplicationKeyToUse, userId);
        Supersonic.Agent.initOfferwall(supersonicApplicationKeyToUse, userId);
    }

    void OnDelayRequest()
    {
        if (GameManager.instance.noAdPurchased != true)
        {
            Supersonic.Agent.loadInterstitial();
        }
    }

    //광고안뜨게하는 인앱결제 성공
    public void OnPurchased()
    {
        DestroyManual();
    }

    private void RequestBanner()
    {
    }

    private void BannerView_OnAdLoaded(object sender, EventArgs e)
    {
    }

    private void BannerView_OnAdOpening(object sender, EventArgs e)
    {
    }

    private void BannerView_OnAdClosed(object sender, EventArgs e)
    {
    }

    private void BannerView_OnAdLeavingApplication(object sender, EventArgs e)
    {
        DestroyManual();
    }

    public void ShowBanner()
    {
        if (GameManager.instance.noAdPurchased != true)
        {
        }
    }




    private void RequestInterstitial()
    {
    }

    private void Interstitial_OnAdLoaded(object sender, EventArgs e)
    {
    }

    private void Interstitial_OnAdOpening(object sender, EventArgs e)
    {
    }

    private void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
    }

    private void Interstitial_OnAdLeavingApplication(object sender, EventArgs e)
    {
        DestroyManual();
    }

    public void CheckInterstitial()
    {
        m_interstitialScript.CheckInterstitial();
    }

    public void ShowInterstitial()
    {
        m_interstitialScript.ShowInterstitial();
    }


    public void DestroyManual()
    {
    }
}
