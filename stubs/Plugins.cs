// Stand-ins for the game's plugins: Ultimate Mobile's ads (UM_AdManager) and in-app purchases
// (UM_InAppPurchaseManager), and Everyplay's video sharing. No ad network, store or Everyplay service:
// they say on the console what they would show, and the store sells nothing (every purchase stays unpaid).

//----------------------------------------------------------------------
public static class UM_AdManager
{
	static bool s_bInterstitialLoaded;

	public static void Init() => System.Console.WriteLine("Ads: inited");

	public static void LoadInterstitialAd()
	{
		s_bInterstitialLoaded = true;
		System.Console.WriteLine("Ads: interstitial loaded");
	}

	public static void ShowInterstitialAd()
	{
		if (!s_bInterstitialLoaded)
			return;
		s_bInterstitialLoaded = false;
		System.Console.WriteLine("Ads: interstitial shown");
	}
}

//----------------------------------------------------------------------
public class UM_InAppPurchaseManager
{
	public static readonly UM_InAppPurchaseManager Instance = new UM_InAppPurchaseManager();

	public bool IsInited { get; private set; }

	public void Init() => IsInited = true;
}

//----------------------------------------------------------------------
public static class Everyplay
{
	public static void Show() => System.Console.WriteLine("Everyplay: the Everyplay window opens");
}
