/*
 * Keeps one ad manager alive across scenes: Awake claims the static Instance, Start initializes
 * the SDK and shows a bottom banner, and other scripts load and show interstitials through
 * Instance. Both request methods build their requests from the same stored consent flag.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager Instance;
    string AppID = "ca-app-pub-0000000000000000~0000000000";
    string BannerID = "ca-app-pub-0000000000000000/0000000000";
    string IntersialID = "ca-app-pub-0000000000000000/0000000001";
    BannerView bannerView;
    InterstitialAd interstitialAd;
    private void Awake()
    {
        // The first instance wins and survives scene loads; a later copy, such as one in a
        // reloaded scene, destroys this component.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else
        {
            Destroy(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        MobileAds.Initialize(AppID);
        ResquestBanner();
    }

    public void ResquestBanner()
    {
        bannerView = new BannerView(BannerID, AdSize.Banner, AdPosition.Bottom);
        AdRequest adRequest;
        // GetInt returns 0 when the key is absent, so without a stored 1 the request carries
        // npa=1, asking for non-personalized ads.
        if (PlayerPrefs.GetInt("PR#1#GDPR3") == 1)
        {
            adRequest = new AdRequest.Builder()
               .Build();
        }
        else
        {
            adRequest = new AdRequest.Builder()
                .AddExtra("npa", "1")
                .Build();
        }

        bannerView.LoadAd(adRequest);
        bannerView.Show();
    }
    public void RequestInterstial()
    {
        // Releases the previous interstitial before replacing it; the null-conditional covers the
        // first call.
        interstitialAd?.Destroy();
        interstitialAd = new InterstitialAd(IntersialID);
        AdRequest adRequest;
        if (PlayerPrefs.GetInt("PR#1#GDPR3") == 1)
        {
            adRequest = new AdRequest.Builder()
               .Build();
        }
        else
        {
            adRequest = new AdRequest.Builder()
                .AddExtra("npa", "1")
                .Build();
        }
        
        interstitialAd.LoadAd(adRequest);
    }
   
    public void ShowInterstial()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }

        // Runs whether or not an ad was shown, so a fresh ad starts loading for the next call.
        RequestInterstial();
    }
}
