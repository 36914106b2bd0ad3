// Stand-in for the AdMob plug-in (AdmobAd) and Unity Ads (UnityEngine.Advertisements), and for the
// Facebook SDK's IResult. There is no ad network here: each call prints what a player would see,
// and Unity Ads never has an ad ready.
using System;

public class AdmobAd
{
	public enum BannerAdType
	{
		SMART_BANNER
	}

	public enum AdLayout
	{
		BOTTOM
	}

	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout)
	{
		Console.WriteLine("AdMob: " + type + " banner loaded, " + layout);
	}

	public void ShowBannerAd()
	{
		Console.WriteLine("AdMob: banner shown");
	}

	public void HideBannerAd()
	{
		Console.WriteLine("AdMob: banner hidden");
	}

	public void RefreshBannerAd()
	{
		Console.WriteLine("AdMob: banner refreshed");
	}

	public void LoadInterstitialAd(bool option)
	{
		Console.WriteLine("AdMob: interstitial loaded");
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("AdMob: interstitial shown");
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized { get; internal set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
			Console.WriteLine("Unity Ads: initialised");
		}

		public static bool IsReady()
		{
			return false;
		}

		public static void Show()
		{
			Console.WriteLine("Unity Ads: ad shown");
		}
	}
}

namespace Facebook.Unity
{
	public interface IResult
	{
	}
}
