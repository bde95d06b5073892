/*
 * Shows banner and interstitial ads through the Google Mobile Ads API, unless GameManager reports
 * that the no-ads unlock is owned. Start builds a bottom banner, subscribes its handlers, starts
 * loading an interstitial, then registers itself with GameManager. An interstitial is used once,
 * so closing it requests the next. ShowInterstitial(true) sets _quitWhenDone, which the
 * interstitial's failed-to-load and closed handlers read later to call GameManager.QuitApp, so
 * quitting waits on the ad's outcome.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {

    private BannerView bannerViewBottom;
    private InterstitialAd interstitial;

	void Start ()
    {
        // Keeps this object alive across scene loads, so the ad objects and their event
        // subscriptions persist.
        DontDestroyOnLoad(gameObject);
        
        try
        {
            // With no-ads unlocked, neither ad object is created and both fields stay null.
            if (GameManager.NoAdsUnlocked() == false)
            {
                string GUID_AD_BANNER = "YOUR_BOTTOM_BANNER_AD_UNIT_ID";
                // Creating the view does not request an ad; RequestBanner's LoadAd does that.
                bannerViewBottom = new BannerView(GUID_AD_BANNER, AdSize.Banner, AdPosition.Bottom);
                // Register for ad events.
                bannerViewBottom.AdLoaded += HandleAdLoaded;
                bannerViewBottom.AdFailedToLoad += HandleAdFailedToLoad;
                bannerViewBottom.AdOpened += HandleAdOpened;
                bannerViewBottom.AdClosing += HandleAdClosing;
                bannerViewBottom.AdClosed += HandleAdClosed;
                bannerViewBottom.AdLeftApplication += HandleAdLeftApplication;

                RequestInterstitial();
            }
        }
        catch (Exception error)
        {
            Debug.Log("Exception: " + error.ToString());
            // Returning here skips setAdsManager below, so GameManager never receives this
            // instance after a setup exception.
            return;
        }

        GameManager.setAdsManager(this);
    }

    private void RequestBannerNew()
    {
        string GUID_AD_BANNER = "YOUR_AD_UNIT_ID";

        // Replaces bannerViewBottom with a top smart banner and loads it at once, using the same
        // handlers as Start.
        bannerViewBottom = new BannerView(GUID_AD_BANNER, AdSize.SmartBanner, AdPosition.Top);

        bannerViewBottom.AdLoaded += HandleAdLoaded;
        bannerViewBottom.AdFailedToLoad += HandleAdFailedToLoad;
        bannerViewBottom.AdOpened += HandleAdOpened;
        bannerViewBottom.AdClosing += HandleAdClosing;
        bannerViewBottom.AdClosed += HandleAdClosed;
        bannerViewBottom.AdLeftApplication += HandleAdLeftApplication;
        bannerViewBottom.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        string GUID_AD_INTERSTITIAL = "YOUR_AD_UNIT_ID";

        // Each call replaces the previous interstitial with a new object, subscribes fresh
        // handlers and starts its load.
        this.interstitial = new InterstitialAd(GUID_AD_INTERSTITIAL);

        this.interstitial.AdLoaded += HandleInterstitialLoaded;
        this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        this.interstitial.AdOpened += HandleInterstitialOpened;
        this.interstitial.AdClosing += HandleInterstitialClosing;
        this.interstitial.AdClosed += HandleInterstitialClosed;
        this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        this.interstitial.LoadAd(createAdRequest());

    }

    /// <summary>
    /// Builds the targeting request used by RequestBannerNew and RequestInterstitial; RequestBanner
    /// builds an identical one inline.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddKeyword("game")
            .AddKeyword("mobile")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1994, 1, 1))
            .TagForChildDirectedTreatment(false)
            .Build();
    }

    private void RequestBanner()
    {
        if (GameManager.NoAdsUnlocked() == false)
        {
            AdRequest request = new AdRequest.Builder()
                .AddKeyword("game")
                .AddKeyword("mobile")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1994, 1, 1))
                .TagForChildDirectedTreatment(false)
                .Build();
            // Load the banner with the request.
            bannerViewBottom.LoadAd(request);
        }
    }

    private void ShowBottomBanner()
    {
        if (GameManager.NoAdsUnlocked() == false)
        {
            bannerViewBottom.Show();
        }
    }

    private void HideBanner()
    {
        // Has no no-ads check; it relies on bannerViewBottom having been created in Start.
        bannerViewBottom.Hide();
    }

    /// <summary>
    /// Read by the interstitial failed-to-load and closed handlers to decide whether to quit.
    /// </summary>
    private bool _quitWhenDone;
    /// <summary>
    /// Counts quit requests and is never reset.
    /// </summary>
    private int _quitCount;

    private void ShowInterstitial(bool quitWhenDone)
    {
        // Each call overwrites the flag, so a later call with false cancels a pending quit.
        _quitWhenDone = quitWhenDone;
        if (_quitWhenDone)
        {
            _quitCount += 1;
        }

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
            // Example: the first quit request with no ad loaded brings the count to 1 and does not
            // quit; a second brings it to 2 and quits at once.
            if(_quitCount > 1)
            {
                GameManager.QuitApp();
            }
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        // Opening the banner is logged to analytics as a click.
        GoogleAnalytics.instance.LogEvent("AdEvent", "AdMobBannerClick");
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // The failure can come from any load, including the reload after a close, so a pending
        // quit fires here as well.
        if (_quitWhenDone)
        {
            GameManager.QuitApp();
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

        GoogleAnalytics.instance.LogEvent("AdEvent", "AdMobInterstitialClick");
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // A shown interstitial is used up, so the next one is requested now.
        RequestInterstitial();

        // The quit comes after RequestInterstitial, so the reload starts even on the quit path.
        if (_quitWhenDone)
        {
            GameManager.QuitApp();
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

        print("HandleInterstitialLeftApplication event received");
    }
    #endregion


}
