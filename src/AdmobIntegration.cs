/*
 * Shows Google Mobile Ads banners and interstitials on request. The public show and hide methods
 * create and load an ad the first time they are called instead of acting on it, so a caller sees
 * an ad only on a later call once loading has finished.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobIntegration : MonoBehaviour {
	
	InterstitialAd interstitial ;
	BannerView bannerView ;



	private void RequestBanner()
	{
		string adUnitId ="ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";

		this.bannerView = new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner,AdPosition.Top);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		this.bannerView.LoadAd(request);
		
	}


	private void RequestInterstitial()
	{

		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";

		this.interstitial = new InterstitialAd(adUnitId);

		


		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		this.interstitial.LoadAd (request);
	}

	public void showInterstitial(){
		if (this.interstitial == null) {
			// The first call only starts loading, so nothing is shown until a later call finds the
			// ad loaded.
			RequestInterstitial ();
			return;
			}
		if (this.interstitial.IsLoaded ()) {
			this.interstitial.Show ();
			
		} else {
			// An ad that has not finished loading is destroyed and replaced by a fresh request.
			this.interstitial.Destroy ();
			RequestInterstitial ();
		} 
	}

	public void showBannerAd(){
		if(this.bannerView == null)
		{
			RequestBanner();
			return ;
		}
		else
			this.bannerView.Show();
	}

	public void hideBannerAd(){
		if(this.bannerView == null)
		{
			// With no banner yet, this requests one rather than hiding anything.
			RequestBanner();
			return ;
		}
		else
			this.bannerView.Hide();
	
	}

}
