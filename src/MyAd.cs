/*
 * Lazily created singleton that survives scene loads and wraps the AdMob plugin. The first
 * Instance() call subscribes to interstitial and rewarded-video events, initialises with the
 * banner and interstitial unit IDs and preloads both ad kinds. The handlers track readiness in
 * hasFull and hasReward and reload after a failure or close. They stop retrying once consecutive
 * load failures reach totalFailedCount. Callers set gettipBack before showing an ad, and
 * background audio stops while a video plays and resumes on reward or close.
 */
using UnityEngine;
using UnityEngine.UI;
using admob;

public class MyAd : MonoBehaviour
{
     /// <summary>
     /// Shared by all ad kinds: any successful load resets it, so failures only count while nothing
     /// loads.
     /// </summary>
     private int loadFailedCount;
     public delegate void getTipCallBack();
     public getTipCallBack gettipBack;
    private bool hasFull;
    private bool hasReward;


    #region 单例模式
    private static MyAd _instance;

    /// <summary>
    /// Instance
    /// 唯一实例
    /// </summary>
    public static MyAd Instance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("MyAd");
            _instance =go.AddComponent<MyAd>();
            print("DontDestroyOnLoad MyAd");
            DontDestroyOnLoad( go);
            _instance.initAdmob();
        }
        return _instance;
    }
    #endregion

    #region 信息json 赋值
    public void setShowInfoTxt(Text text, Text text1)
    {

    }
    #endregion
    #region admob bannerID & fullID
    private Admob ad;
    private string bannerID = "ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID";
    private string fullID = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";
    private string videoID = "ca-app-pub-0000000000000000/REWARDED_AD_UNIT_ID";

    private bool network = true;
    /// <summary>
    /// Once failures reach this count, network goes false and failures stop triggering reloads
    /// until some ad loads again.
    /// </summary>
    private int totalFailedCount = 5;
    #endregion

    #region admob Event
    void initAdmob()
    {
        ad = Admob.Instance();
        ad.interstitialEventHandler += onInterstitialEvent;
        ad.rewardedVideoEventHandler += onRewardedVideoEvent;
        ad.nativeBannerEventHandler += onNativeBannerEvent;
        ad.initAdmob(this.bannerID, this.fullID);
        ad.setGender(AdmobGender.MALE);
        string[] keywords = new string[] { "game" };
        ad.setKeywords(keywords);

        readyAd();

    }

    /// <summary>
    /// ready 3种广告 full veido banner
    /// </summary>
    public void readyAd()
    {
        // Loads only what isn't ready, so calling this again doesn't re-request a cached ad.
        if (!ad.isInterstitialReady())
        {
            ad.loadInterstitial();
        }
        if (!ad.isRewardedVideoReady())
        {
            ad.loadRewardedVideo(videoID);
        }
    }

    public void showFullAd()
    {

        if (ad.isInterstitialReady())
        {


            ad.showInterstitial();
        }
        else
        {
            // With no interstitial ready, a load is queued and gettipBack still runs at once, so
            // the caller's flow goes on without the ad.
            ad.loadInterstitial();
            if (gettipBack != null)
            {
                gettipBack();
            }
        }
    }
    public void showRewardVideo(bool _isshop)
    {
        if (ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();

            SoundManager.instance.StopBGaudio();
        }
        else
        {
           
            ad.loadRewardedVideo(videoID);
        }

    }
    public void showRewardVideo()
    {
        if (ad.isRewardedVideoReady())
        {
            SoundManager.instance.StopBGaudio();
            ad.showRewardedVideo();
        }
        else
        {
            ad.loadRewardedVideo(videoID);
        }
    }
   public void showBannerAd(int posIndex = 8)
    {
        // The banner goes at bottom centre under the name defaultBanner, which hideBannerAd uses
        // to remove it.
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }
    public void hideBannerAd()
    {

        Admob.Instance().removeBanner("defaultBanner");


    }

    private void onInterstitialEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdFailedToLoad)
        {
            loadFailedCount++;
            // With the limit at 5, the fifth consecutive failure turns off automatic reloads;
            // later failures keep them off.
            if (loadFailedCount >= totalFailedCount)
            {
                this.network = false;
            }
            this.hasFull = false;
            if (this.network)
            {
                ad.loadInterstitial();
            }
        }
        else if (eventName == AdmobEvent.onAdLoaded)
        {
            loadFailedCount = 0;
            this.network = true;
            this.hasFull = true;
        }
        else if (eventName == AdmobEvent.onAdClosed)
        {
            this.hasFull = false;
            // The callback runs on close, so the follow-up happens only after the user dismisses
            // the ad.
            if (gettipBack != null)
            {
                gettipBack();
            }
            if (this.network)
            {
                ad.loadInterstitial();
            }
        }
    }

    private void onBannerEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdFailedToLoad)
        {
            loadFailedCount++;
            if (loadFailedCount == totalFailedCount)
            {
                this.network = false;
            }
        }
        else if (eventName == AdmobEvent.onAdLoaded)
        {
            loadFailedCount = 0;
            this.network = true;

        }
    }

    private void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("xxxxxxxxxxxhandler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);

        if (eventName == AdmobEvent.onAdFailedToLoad)
        {
            loadFailedCount++;
            // Reloads stop when the count reaches the limit; a later onAdLoaded sets network back
            // to true.
            if (loadFailedCount == totalFailedCount)
            {
                this.network = false;
            }
            this.hasReward = false;
            if (this.network)
            {
                ad.loadRewardedVideo(videoID);
            }
        }
        else if (eventName == AdmobEvent.onAdLoaded)
        {
            this.hasReward = true;
            loadFailedCount = 0;
            this.network = true;

        }
        else if (eventName == AdmobEvent.onRewarded)
        {
            // This is the only video event that invokes gettipBack; a close without a reward only
            // resumes audio and reloads.
            if (gettipBack != null)
            {
                gettipBack();
            }

            this.hasReward = false;
            if (this.network)
            {
                ad.loadRewardedVideo(videoID);
            }
            SoundManager.instance.ResumeBGaudio();
        }
        else if (eventName == AdmobEvent.onAdClosed)
        {
            this.hasReward = false;
            SoundManager.instance.ResumeBGaudio();
            if (this.network)
            {
                ad.loadRewardedVideo(videoID);
            }
        }

    }

    #endregion
    private void onNativeBannerEvent(string eventName, string msg)
    {

    }
    public bool hasVideoAd()
    {
        return hasReward;
    }
    public bool hasFullAd()
    {
        return hasFull;
    }
}
