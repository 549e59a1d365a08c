using System;
using UnityEngine;
using GoogleMobileAds.Api;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

namespace JalvoVio.Internal.Ads
{
	public class AdMobObject : MonoBehaviour
	{
		#region Instance
		private volatile bool m_bannerLoaded = false;
		private InterstitialAd m_interstitial;
		private BannerView m_bannerView;

		private volatile bool m_performCloseIntersistial;
		private volatile bool m_performFailedLoadInter;
		private volatile bool m_performLoadedInter;
		private volatile bool m_performClickedInter;

		private volatile bool m_performFailedLoadBanner;
		private volatile bool m_performBannerLoaded;
		private volatile bool m_performBannerClicked;

		private volatile bool m_performQuit;

		private string bannerId;
		private string intersistialId;

		private int fetchFailedCounter;
		private bool lastNoInternet = true;
		#endregion

		#region update

		void Update() {
			if (m_performCloseIntersistial) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "Closed", 0);

				if (m_interstitial != null) {
					//remove these to prevent memory leaks
					m_interstitial.OnAdLoaded -= this.HandleInterstitialLoaded;
					m_interstitial.OnAdFailedToLoad -= this.HandleInterstitialFailedToLoad;
					m_interstitial.OnAdClosed -= this.HandleInterstitialClosed;
					m_interstitial.OnAdLeavingApplication -= this.HandleInterstitialLeftApplication;


					m_interstitial.Destroy ();
					m_interstitial = null;
				}

				m_performCloseIntersistial = false;
				SendMessage ("AdsClosedCallback");
				return;
			}

			if (m_performLoadedInter) {
				m_performLoadedInter = false;
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "Fetched", 0);
				return;
			}

			if (m_performFailedLoadInter) {
				m_performFailedLoadInter = false;
                if (fetchFailedCounter < 20)
                {
                    fetchFailedCounter++;
                }
                if (Singleton<NetworkChecker>.Instance.p_isConnectedToInternet)
                {
                    if (lastNoInternet)
                    {
                        fetchFailedCounter = 1;
                    }
                    lastNoInternet = false;
                    GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "FetchFailed" + fetchFailedCounter, 0);
                }
                else
                {
                    if (!lastNoInternet)
                    {
                        fetchFailedCounter = 1;
                    }
                    lastNoInternet = true;
                    GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "FetchFailedNoInternet" + fetchFailedCounter, 0);
                }
                    
				Invoke ("RequestInterstitial", 60f);
				return;
			}

			if (m_performClickedInter) {
				m_performClickedInter = false;
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "Clicked", 0);
				return;
			}

			if (m_performBannerLoaded) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobBanner", "Fetched", 0);
				m_performBannerLoaded = false;
				SendMessage ("BannerLoaded");
				return;
			}

			if (m_performFailedLoadBanner) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobBanner", "FailedLoad", 0);
				m_performFailedLoadBanner = false;

				Invoke ("RequestBanner", 60f);
				return;
			}

			if (m_performBannerClicked) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobBanner", "Clicked", 0);
				m_performBannerClicked = false;
				return;
			}

			if (m_performQuit) {
				m_performQuit = false;
				Invoke ("Quit", 0.3f);
				return;
			}
		}
		#endregion

		public void InitSdk(string intersistialId, string bannerId)
		{
			this.bannerId = bannerId;
			this.intersistialId = intersistialId;
		}

		public bool IsFullScreenAdLoaded()
		{
			return  m_interstitial != null && m_interstitial.IsLoaded();
		}

		public bool IsBannerLoaded()
		{
			return  m_bannerLoaded;
		}

		public void ShowBannerAd(){
			if (m_bannerView != null) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobBanner", "ShowBanner", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
				m_bannerView.Show ();
			} 
		}

		public void HideBannerAd(){
			if (m_bannerView != null) {
				GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobBanner", "HideBanner", Singleton<NetworkChecker>.Instance.p_isConnectedToInternet ? 1 : 0);
				m_bannerView.Hide ();
			} 
		}

		public void RequestBanner(){
			InitBannerObject ();
			m_bannerView.LoadAd (CreateAdRequest());
		}

		public void RequestInterstitial() {
			InitInterstitialObject ();
			m_interstitial.LoadAd (CreateAdRequest());
		}

		public void ShowFullscreenAd()
		{
			GoogleAnalyticsV4.instance.LogEvent ("MediationTest", "AdmobIntersistial", "ShowAd", 0);
			m_interstitial.Show();
		}

		#region Init Object
		private void InitInterstitialObject(){

			if (m_interstitial != null) {
				//remove these to prevent memory leaks
				m_interstitial.OnAdLoaded -= this.HandleInterstitialLoaded;
				m_interstitial.OnAdFailedToLoad -= this.HandleInterstitialFailedToLoad;
				m_interstitial.OnAdClosed -= this.HandleInterstitialClosed;
				m_interstitial.OnAdLeavingApplication -= this.HandleInterstitialLeftApplication;

				m_interstitial.Destroy ();
			}

			m_interstitial = new InterstitialAd(intersistialId);

			// Called when an ad request has successfully loaded.
			m_interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
			// Called when an ad request failed to load.
			m_interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
			// Called when the ad is closed.
			m_interstitial.OnAdClosed += this.HandleInterstitialClosed;
			// Called when the ad click caused the user to leave the application.
			m_interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
			 
		}

		private void InitBannerObject(){

			if (m_bannerView != null) {
				// Called when an ad request has successfully loaded.
				m_bannerView.OnAdLoaded -= this.HandleAdLoaded;
				// Called when an ad request failed to load.
				m_bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
				// Called when the ad is closed.
				m_bannerView.OnAdClosed -= this.HandleAdClosed;
				// Called when the ad click caused the user to leave the application.
				m_bannerView.OnAdLeavingApplication -= this.HandleAdLeftApplication;

				m_bannerView.Destroy ();
			}

			m_bannerView = new BannerView (bannerId, AdSize.SmartBanner, AdPosition.Top);

			// Called when an ad request has successfully loaded.
			m_bannerView.OnAdLoaded += this.HandleAdLoaded;
			// Called when an ad request failed to load.
			m_bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
			// Called when the ad is closed.
			m_bannerView.OnAdClosed += this.HandleAdClosed;
			// Called when the ad click caused the user to leave the application.
			m_bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

			m_bannerLoaded = false;
		}
		#endregion

		#region Call Back

		private AdRequest CreateAdRequest()
		{
			AdRequest.Builder requestBuilder = new AdRequest.Builder();

			return requestBuilder.Build();
		}


		public void HandleInterstitialLoaded(object sender, EventArgs args)
		{
			m_performLoadedInter = true;
			print("HandleInterstitialLoaded event received.");
		}

		public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			m_performFailedLoadInter = true;
			print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		}

		public void HandleInterstitialClosed(object sender, EventArgs args)
		{
			m_performCloseIntersistial = true;
			print("HandleInterstitialClosed event received");
		}

		public void HandleInterstitialLeftApplication(object sender, EventArgs args)
		{
			m_performClickedInter = true;
			print("HandleInterstitialLeftApplication event received");
		}

		//________________________________________________________________________________
		//banner callback
		public void HandleAdLoaded(object sender, EventArgs args)
		{
			print("HandleAdLoaded event received.");

			m_bannerLoaded = true;
			m_performBannerLoaded = true;
		}

		public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			print("HandleFailedToReceiveAd event received with message: " + args.Message);

			m_bannerLoaded = false;
			m_performFailedLoadBanner  = true;
		}

		public void HandleAdClosed(object sender, EventArgs args)
		{
			print("HandleAdClosed event received");
		}

		public void HandleAdLeftApplication(object sender, EventArgs args)
		{
			m_performBannerClicked = true;
			print("HandleAdLeftApplication event received");
		}
		#endregion

		#region Other Required Methods
	
		private void OnDestroy()
		{
			if (m_bannerView != null) {
				m_bannerView.Destroy ();
			}

			if (m_interstitial != null) {
				m_interstitial.Destroy();
			}
        
			m_bannerView = null;
			m_interstitial = null;

		}
		#endregion
	}
}
