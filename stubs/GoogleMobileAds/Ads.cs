// A plain stand-in of the mobile ads SDK: no network; LoadAd makes the ad loaded, Show and Hide
// print a line saying what was shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("[ad] banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("[ad] banner hidden");
        }
    }

    public class InterstitialAd
    {
        bool isLoaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void Show()
        {
            Console.WriteLine("[ad] interstitial shown");
        }

        public void Destroy()
        {
            isLoaded = false;
        }
    }
}
