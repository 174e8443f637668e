using UnityEngine;
using UnityEngine.Advertisements;


using GoogleMobileAds.Api;
using System;

public class AdsManager : MonoBehaviour
{

    public static AdsManager Instance { get; set; }

    public bool showAds = true;
    public bool useAdMobBanner = true;
    public bool useAdBuddizInterstitial = true;
    public bool useAdMobInterstitial = true;
    public bool useChartboostInterstitial = true;
    public bool useUnityAdsInterstitial = true;

    public string AdbuddizID;
    public string BannerAndroidID;
    public string InterstitialAndroidID;
    public string UnityAdsId;

    [HideInInspector] public string BannerIosID;
    [HideInInspector] public string InterstitialIosID;

    private bool adsEnabled;

    public bool AdsEnabled
    {
        get { return adsEnabled; }
    }

    public void EnableAds()
    {

        EnableAdMobBanner();
        EnableAdbuddizInter();
        EnableAdMobInter();
        EnableUnityAdsInter();
        EnableChartboostInter();

        adsEnabled = true;

    }

    public void DisableAds()
    {

        DisableAdMobBanner();
        DisableAdbuddizInter();
        DisableAdMobInter();
        DisableChartboostInter();
        DisableUnityAdsInter();
        adsEnabled = false;

    }

    #region EnableDissable
    private void EnableAdbuddizInter()
    {
        if (useAdBuddizInterstitial)
            adBuddizInterEnabled = true;
    }

    private void EnableChartboostInter()
    {
        if (useChartboostInterstitial)
            ChartboostInterEnabled = true;
    }

    private void EnableUnityAdsInter()
    {
        if (useUnityAdsInterstitial)
            UnityAdsInterEnabled = true;
    }

    private void DisableAdMobBanner()
    {
        if (useAdMobBanner)
            adMobBannerEnabled = false;
    }

    private void DisableAdbuddizInter()
    {
        adBuddizInterEnabled = false;
    }

    private void DisableChartboostInter()
    {
        ChartboostInterEnabled = false;
    }

    private void DisableUnityAdsInter()
    {
        UnityAdsInterEnabled = false;
    }

    private void EnableAdMobBanner()
    {
        if (useAdMobBanner)
        {
            RequestBanner();
            adMobBannerEnabled = true;
        }
    }

    private void EnableAdMobInter()
    {
        if (useAdMobInterstitial)
        {
            AdMobInterEnabled = true;
        }
    }

    private void DisableAdMobInter()
    {
        if (bannerView != null)
            bannerView.Destroy();
        AdMobInterEnabled = false;
    }

    #endregion

    private bool adMobBannerEnabled;

    private bool adBuddizInterEnabled;
    private bool AdMobInterEnabled;
    private bool ChartboostInterEnabled;
    private bool UnityAdsInterEnabled;

    private BannerView bannerView;
    [HideInInspector]
    public bool exitAds;
    [HideInInspector]
    public bool firstScreenAds;
    [HideInInspector]
    public bool showInterstitialOnTimer;
    private InterstitialAd interstitial;

    [HideInInspector]
    public bool interstitialRequested;

    private bool interstitialShownInPause;

    [HideInInspector]
    public float interstitialTime;
    private float timer;

    private bool chartboostInterShown;
    private bool admobInterShown;
    private bool unityadsInterShown;
    private bool adbuddizInterShown;

    public bool showInterstitialOnLwasL = true;

    private void Awake()
    {
        if (Instance != null)
            Destroy(this);
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            if (showAds)
                EnableAds();

            if (Application.isEditor)
            {
                DisableAds();
                enabled = false;
            }
        }
    }

    float delay = 2;
    float maxDelay = 2;

    void Start()
    {
        if (useAdBuddizInterstitial)
        {
            EnableAdbuddizInter();
            AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
            AdBuddizBinding.SetAndroidPublisherKey(AdbuddizID);
            AdBuddizManager.didHideAd += DidHideAd;
            AdBuddizBinding.CacheAds();
        }

        if (useAdMobInterstitial)
            EnableAdMobInter();

        if (useChartboostInterstitial)
        {
            EnableChartboostInter();
            ChartboostSDK.Chartboost.didDismissInterstitial += didChartboost;
            ChartboostSDK.Chartboost.didCloseInterstitial += didChartboost;
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }

        if (useUnityAdsInterstitial)
            EnableUnityAdsInter();
    }

    public void ShowInterstitial()
    {



        if (!adsEnabled) return;

        if (delay < maxDelay) return;
        delay = 0;

        if (useChartboostInterstitial && !chartboostInterShown)
        {
            chartboostInterShown = true;

            if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
            {


                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
                return;
            }

        }

        if (useUnityAdsInterstitial && !unityadsInterShown)
        {
            unityadsInterShown = true;

            if (Advertisement.isReady())
            {

                Advertisement.Show();
                return;
            }
            else
                Advertisement.Initialize(UnityAdsId, false);

        }

        if (useAdBuddizInterstitial && !adbuddizInterShown)
        {
            adbuddizInterShown = true;
            if (AdBuddizBinding.IsReadyToShowAd())
            {

                AdBuddizBinding.ShowAd();
                return;
            }
        }

        if (useAdMobInterstitial && !admobInterShown)
        {
            admobInterShown = true;

            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                interstitialRequested = false;

            }
        }
        chartboostInterShown = false;
        admobInterShown = false;
        unityadsInterShown = false;
        adbuddizInterShown = false;


    }

    private void Update()
    {
        if (adsEnabled)
        {
            if (delay < maxDelay)
                delay += Time.deltaTime;

            if (useAdMobInterstitial && !interstitialRequested)
            {
                RequestInterstitial();
                interstitialRequested = true;
            }

            if (showInterstitialOnTimer)
            {
                if (timer > interstitialTime)
                {
                    timer = 0;
                    ShowInterstitial();
                }
                else
                    timer += Time.deltaTime;
            }

            if (MApplication.instance.pause && !interstitialShownInPause)
            {
                interstitialShownInPause = true;
                ShowInterstitial();
            }

            if (!MApplication.instance.pause)
                interstitialShownInPause = false;
        }
    }

    void OnLevelWasLoaded()
    {
        if (showInterstitialOnLwasL)
        {
            if (Application.loadedLevelName == "Settings" || Application.loadedLevelName == "Levels")
                ShowInterstitial();
        }
    }

    private void RequestBanner()
    {

        #if UNITY_ANDROID
        string adUnitId = BannerAndroidID;

        #else
        string adUnitId = BannerIosID;

        #endif
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Load the banner with the request.
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        #if UNITY_ANDROID
        string adUnitId = InterstitialAndroidID;
        #else
		string adUnitId = InterstitialIosID;
        #endif

        // Create an interstitial, after destroying the one shown.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(createAdRequest());

    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    private void OnDisable()
    {
        AdBuddizManager.didHideAd -= DidHideAd;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didChartboost;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didChartboost;
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (exitAds)
            Application.Quit();
    }

    private void DidHideAd()
    {
        if (exitAds)
            Application.Quit();
    }

    private void didChartboost(ChartboostSDK.CBLocation location)
    {
        if (exitAds)
            Application.Quit();
    }

}
