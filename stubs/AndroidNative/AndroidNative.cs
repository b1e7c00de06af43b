// Stand-in for Stan's Android Native plug-in: AdMob, billing, notifications, dialogs and sharing, with no phone or
// Google service behind them. Each call prints what the phone would do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	static T _instance;
	public static T instance => _instance == null ? _instance = new T() : _instance;
	public static T Instance => instance;
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	string bannerId, interstitialId;
	bool interstitialLoaded, rewardedLoaded;

	public void Init(string adUnitId, string interstitialAdUnitId = null)
	{
		bannerId = adUnitId ?? bannerId;
		interstitialId = interstitialAdUnitId ?? interstitialId;
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Debug.Log("[AdMob] banner " + bannerId + " loaded at " + anchor);
		return new GoogleMobileAdBanner { loaded = bannerId != null };
	}

	public void LoadInterstitialAd() => interstitialLoaded = interstitialId != null;
	public void LoadRewardedVideo() => rewardedLoaded = bannerId != null || interstitialId != null;
	public void ShowInterstitialAd() => interstitialLoaded = Show("interstitial " + interstitialId, interstitialLoaded);
	public void ShowRewardedVideo() => rewardedLoaded = Show("rewarded video", rewardedLoaded);

	static bool Show(string ad, bool loaded)
	{
		Debug.Log("[AdMob] " + ad + ": " + (loaded ? "shown" : "not loaded"));
		return false;
	}
}

public class GoogleMobileAdBanner
{
	internal bool loaded;
	public void Show() => Debug.Log("[AdMob] banner: " + (loaded ? "shown" : "not loaded"));
	public void Hide() => Debug.Log("[AdMob] banner: hidden");
}

public class GoogleProductTemplate
{
	public string SKU, Title, LocalizedPrice, Description;
}

public class AndroidInventory
{
	internal List<string> purchases = new List<string>();
	// The store's products, as the developer console lists them.
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public bool IsProductPurchased(string SKU) => purchases.Contains(SKU);
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Billing answers unpaid; only a test may make the next purchase paid.
	public static bool NextPurchasePaid;
	public static event Action<string, bool> ActionProductPurchased;
	public AndroidInventory Inventory = new AndroidInventory();
	public static AndroidInAppPurchaseManager Client => Instance;

	public bool Connect()
	{
		Debug.Log("[Billing] connected");
		return true;
	}

	public void Purchase(string SKU)
	{
		bool paid = NextPurchasePaid;
		NextPurchasePaid = false;
		Debug.Log("[Billing] purchase " + SKU + ": " + (paid ? "paid" : "not paid"));
		if (paid)
			Inventory.purchases.Add(SKU);
		ActionProductPurchased?.Invoke(SKU, paid);
	}

	public void Consume(string SKU)
	{
		Inventory.purchases.Remove(SKU);
		Debug.Log("[Billing] consumed " + SKU);
	}
}

// The plug-in's billing glue that the game calls: connects billing and hands a paid purchase to the game.
public static class GPaymnetManagerExample
{
	public static bool isInited;

	public static void init()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		isInited = AndroidInAppPurchaseManager.Client.Connect();
	}

	public static void consume(string SKU) => AndroidInAppPurchaseManager.Client.Consume(SKU);

	static void OnProductPurchased(string SKU, bool paid)
	{
		if (paid)
			GameObject.Find("GameControllerObj")?.SendMessage("ProductPurchased");
		else
			AndroidMessage.Create("Purchase Failed", "The purchase of " + SKU + " did not go through");
	}
}

public class AndroidNotificationBuilder
{
	internal int id, time;
	internal string title, message;

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		this.id = id;
		this.title = title;
		this.message = message;
		this.time = time;
	}

	public void SetIconName(string icon) { }
	public void SetSoundName(string sound) { }
	public void SetVibration(bool vibration) { }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	// Set by the host when the app was started from a notification.
	public static int? LaunchNotificationId;
	public event Action<int> OnNotificationIdLoaded;

	public void ScheduleLocalNotification(AndroidNotificationBuilder builder) =>
		Debug.Log("[Notification] #" + builder.id + " \"" + builder.title + "\" \"" + builder.message + "\" in " + builder.time + " s");

	public void LocadAppLaunchNotificationId()
	{
		if (LaunchNotificationId != null)
			OnNotificationIdLoaded?.Invoke(LaunchNotificationId.Value);
	}
}

public enum AndroidDialogTheme { ThemeDeviceDefaultDark, ThemeDeviceDefaultLight }

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("[AndroidMessage] " + title + ": " + message);
		return new AndroidMessage();
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message, AndroidDialogTheme theme) => Debug.Log("[Popup] " + title + ": " + message);
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) =>
		Debug.Log("[Share] " + packageNamePattern + ": " + caption + " / " + message + " / image " + texture.width + "x" + texture.height);
}
