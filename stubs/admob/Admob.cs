// Ad service stand-in for the AdMob plug-in (namespace admob): ads load a frame after they are
// asked for and show at once, raising the plug-in's events. Nothing is shown or fetched. Loads
// fail only after a test calls setLoadFails(true).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdClosed = "onAdClosed";
        public const string onRewarded = "onRewarded";
    }

    public enum AdmobGender { UNKNOWN, MALE, FEMALE }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class AdPosition
    {
        public const int BOTTOM_CENTER = 8;
    }

    public class Admob
    {
        static Admob instance;
        List<Action> thisFrame = new List<Action>(), nextFrame = new List<Action>();
        bool interstitialReady, videoReady, loadFails;

        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        public event AdmobEventHandler nativeBannerEventHandler;

        public string bannerID, interstitialID, videoID, banner;
        public AdmobGender gender;
        public string[] keywords;

        static Admob()
        {
            Host.afterScripts += () =>
            {
                if (instance != null) instance.update();
            };
            Host.onReset += () => instance = null;
        }

        public static Admob Instance()
        {
            if (instance == null) instance = new Admob();
            return instance;
        }

        // What was asked for during a frame happens at the end of the next one.
        void update()
        {
            List<Action> due = thisFrame;
            thisFrame = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in due) a();
        }

        void raise(AdmobEventHandler handler, string eventName)
        {
            if (handler != null) handler(eventName, string.Empty);
        }

        // A test's own call: later loads fail until it is called with false.
        public void setLoadFails(bool fails) { loadFails = fails; }

        public void initAdmob(string bannerID, string fullID)
        {
            this.bannerID = bannerID;
            interstitialID = fullID;
        }

        public void setGender(AdmobGender gender) { this.gender = gender; }
        public void setKeywords(string[] keywords) { this.keywords = keywords; }

        public bool isInterstitialReady() { return interstitialReady; }
        public bool isRewardedVideoReady() { return videoReady; }

        public void loadInterstitial()
        {
            nextFrame.Add(() =>
            {
                interstitialReady = !loadFails;
                raise(interstitialEventHandler, loadFails ? AdmobEvent.onAdFailedToLoad : AdmobEvent.onAdLoaded);
            });
        }

        public void loadRewardedVideo(string id)
        {
            videoID = id;
            nextFrame.Add(() =>
            {
                videoReady = !loadFails;
                raise(rewardedVideoEventHandler, loadFails ? AdmobEvent.onAdFailedToLoad : AdmobEvent.onAdLoaded);
            });
        }

        public void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            nextFrame.Add(() => raise(interstitialEventHandler, AdmobEvent.onAdClosed));
        }

        public void showRewardedVideo()
        {
            if (!videoReady) return;
            videoReady = false;
            nextFrame.Add(() =>
            {
                raise(rewardedVideoEventHandler, AdmobEvent.onRewarded);
                raise(rewardedVideoEventHandler, AdmobEvent.onAdClosed);
            });
        }

        /// <summary>
        /// Size, position and margin are ignored, and only the instance name is kept, which
        /// removeBanner clears when given the same name.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName) { banner = instanceName; }

        public void removeBanner(string instanceName)
        {
            if (banner == instanceName) banner = null;
        }
    }
}
