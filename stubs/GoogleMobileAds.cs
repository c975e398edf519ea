// Stand-in for the Google Mobile Ads plugin for Unity (GoogleMobileAds.Api), which can't be had
// here: the members that AdManager calls. No network: an ad loads at once, and initialising and
// showing ads are said on the console, with the request's extras.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("MobileAds.Initialize " + appId);
    }

    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        readonly string extras;

        AdRequest(string extras) => this.extras = extras;

        public override string ToString() => extras == "" ? "no extras" : "extras" + extras;

        public class Builder
        {
            readonly List<string> extras = new List<string>();

            public Builder AddExtra(string key, string value)
            {
                extras.Add(" " + key + "=" + value);
                return this;
            }

            public AdRequest Build() => new AdRequest(string.Concat(extras));
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        AdRequest loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => loaded = request;
        public void Show() => Console.WriteLine($"BannerView.Show {adUnitId} at {position}, {loaded}");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        AdRequest loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = request;
        public bool IsLoaded() => loaded != null;

        // A shown ad is used up.
        public void Show()
        {
            Console.WriteLine($"InterstitialAd.Show {adUnitId}, {loaded}");
            loaded = null;
        }

        public void Destroy() => loaded = null;
    }
}
