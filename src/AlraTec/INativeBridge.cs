/*
 * Declares the calls a native ad and purchase bridge must offer: scene and app lifecycle notices,
 * banner listeners keyed by a game object name and banner type, ad enabling and disabling,
 * interstitial and rewarded video readiness checks and display, banner size queries, and inner
 * in-app purchase actions. DebugMode is its only property.
 */
namespace AlraTec
{
    interface INativeBridge
    {
        bool DebugMode { get; set; }

        [System.Obsolete("Method is obsolete and will be removed in future update!")]
        void SetUserInfo(string userInfo);
        void NewSceneEvent();
        void PauseSceneEvent();
        void ResumeSceneEvent();
        void ApplicationInactiveEvent();
        void OrientationChangeEvent();
        void AddAdListener(string gameObjectName,string bannerType);
        void RemoveAdListener(string gameObjectName,string bannerType);
        void EnableCross(string gameObjectName);
        bool IsAdDisabled();
        void DisableAd(string gameObjectName);
        void EnableAd(string gameObjectName);
        // for interstitial
        bool SetInterstitialListener(string gameObjectName);
        void RemoveInterstitialListener();
        bool IsInterstitialReady();
        void ShowInterstitial();

        /// <summary>
        /// The attribute names ShowInterstitial as the replacement, so any caller of this member
        /// gets a warning pointing there.
        /// </summary>
        [System.Obsolete("Method is obsolete and will be removed in future update! Use ShowInterstitial instead")]
        void ShowMandatoryInterstitial();

        [System.Obsolete("Method is obsolete and will be removed in future update!")]
        void ShowInterstitialOnExit();
        int TimeAfterInterstitial();

        // for rewarded video
        void ShowRewardedVideo();
        bool IsRewardedVideoReady();

        int GetBannerWidth();
        int GetBannerHeight();

        // For inner in-app purchases
        void ShowInnerInApp();
        void BuyInnerInApp();
        void RestoreInnerInApp();
    }
}
