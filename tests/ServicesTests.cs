// The services kit, through the Services and Gameplay scenes and the kit's public calls.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : Harness
{
	static IntegrationManager Manager => IntegrationManager.Instance;

	static Text Label(string name) => new GameObject(name).AddComponent<Text>();

	static Button Button(string name) => new GameObject(name).AddComponent<Button>();

	[Fact]
	public void StartLogsTheSessionAndTakesTheSavedAdIds()
	{
		PlayerPrefs.SetString("AdmobBannerID", "saved-banner");
		PlayerPrefs.SetString("Analytics", "UA-saved");
		Manager.gameObject.SendMessage("Start");
		Assert.Contains("[Analytics] session UA-saved", Output);
		Assert.Contains("[Analytics] screen Main_Menu", Output);
		Assert.Equal("saved-banner", Manager.AdmobBannerID);
		Assert.Equal("Start", Manager.StatusTexts.text);
	}

	[Fact]
	public void AnalyticsLogsScreensAndEventsButNotATextWithTooFewParts()
	{
		Run("click IntegrationManager LogScreen Store", "click IntegrationManager LogEvent Menu,Tap,Start",
			"click IntegrationManager LogEventWithValue Menu,Tap,Start,3", "click IntegrationManager LogEvent Menu,Tap",
			"click IntegrationManager LogEventWithValue Menu,Tap,Start");
		Assert.Contains("[Analytics] screen Store", Output);
		Assert.Contains("[Analytics] event category=Menu action=Tap label=Start\n", Output.Replace("\r", ""));
		Assert.Contains("[Analytics] event category=Menu action=Tap label=Start value=3", Output);
		Assert.Equal(2, Output.Split("[Analytics] event").Length - 1);
	}

	[Fact]
	public void EachPlacementShowsTheAdOfItsNetwork()
	{
		var networks = new[] { "[AdMob] interstitial", "[Heyzap] ", "[UnityAds] video: Finished" };
		var shown = new (string command, string ad)[]
		{
			("ShowStaticAd Admob", networks[0]), ("ShowStaticAd Heyzapp", "[Heyzap] interstitial"), ("ShowStaticAd Unity", networks[2]),
			("ShowVideoAds Heyzapp", "[Heyzap] video"), ("ShowVideoAds Unity", networks[2]), ("ShowRewardedVideoAds Admob", "[AdMob] rewarded video"),
			("ShowBanner", "[AdMob] banner: shown"), ("HideBanner", "[AdMob] banner: hidden"),
		}.Concat(from placement in new[] { "OnPlayAd", "OnPauseAds", "OnHomeAds", "OnReplayAds", "OnExitAds" }
			from network in new[] { 1, 2, 3 } select (placement + " " + network, networks[network - 1]));
		foreach (var (command, ad) in shown)
		{
			int before = Output.Length;
			Run("click IntegrationManager " + command);
			Assert.StartsWith(ad, Output.Substring(before));
			Assert.DoesNotContain("not", Output.Substring(before).Replace("rewarded video: not loaded", ""));
		}
	}

	[Fact]
	public void HeyzapIncentivizedVideoReportsItsOutcome()
	{
		Run("click IntegrationManager ShowRewardedVideoAds Heyzapp", "frames 1");
		Assert.Equal("HZ Complete", Manager.StatusTexts.text);
	}

	[Fact]
	public void PurchasesGoThroughBillingWhichAnswersUnpaid()
	{
		Run("click IntegrationManager PurchaseConsumable coins_1000", "click IntegrationManager PurchaseNonConsumable no_ads",
			"click IAPs TestPurchase", "click IAPs FailPurchase", "click IAPs ConsumeProduct");
		foreach (var sku in new[] { "coins_1000", "no_ads", "android.test.Purchased", "android.test.item_unavailable" })
			Assert.Contains("[Billing] purchase " + sku + ": not paid", Output);
		Assert.Contains("[AndroidMessage] Error: You do not own product to consume it", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void PurchaseRules()
	{
		Manager.TestInAppPurchases = true;
		Run("click IntegrationManager PurchaseConsumable coins_1000");
		Manager.TestInAppPurchases = false;
		Assert.Contains("[Billing] purchase android.test.Purchased", Output);

		AndroidInAppPurchaseManager.NextPurchasePaid = true;
		Run("click IntegrationManager PurchaseConsumable coins_1000", "click IntegrationManager PurchaseConsumable coins_1000");
		Assert.Contains("[Billing] consumed coins_1000", Output);
		Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coins_1000"));

		GPaymnetManagerExample.isInited = false;
		Run("click IntegrationManager PurchaseConsumable coins_1000");
		GPaymnetManagerExample.isInited = true;
		Assert.EndsWith("[AndroidMessage] Error: PaymnetManagerExample not yet inited\n", Output.Replace("\r", ""));
	}

	[Fact]
	public void NotificationsAreScheduledInTheBackgroundAndALaunchFromOneIsShown()
	{
		Run("background");
		Assert.Contains("[Notification] #0 \"DiosGP\" \"Come Back and get 100 Coins.\" in 3600 s", Output);
		Assert.Contains("[Notification] #1 \"DiosGP\" \"Come Back and get 500 Coins.\" in 86400 s", Output);
		AndroidNotificationManager.LaunchNotificationId = 7;
		Manager.gameObject.SendMessage("Start");
		AndroidNotificationManager.LaunchNotificationId = null;
		Assert.Equal("Loaded 7", Manager.StatusTexts.text);
	}

	[Fact]
	public void ShareToFacebookSendsTheIcon()
	{
		Run("click IntegrationManager ShareFB", "frames 1");
		Assert.Contains("[Share] facebook.katana: Hello Share Intent / This is my text to share / image 1x1", Output);
	}

	[Fact]
	public void LevelManagerCountsResultsAndOffersAProductOrANotification()
	{
		var products = AndroidInAppPurchaseManager.Client.Inventory.Products;
		products.Clear();
		products.Add(new GoogleProductTemplate { SKU = "coin_pack", Title = "1000 Coins", LocalizedPrice = "$0.99", Description = "A bag of coins" });
		products.Add(new GoogleProductTemplate { SKU = "cash_pack", Title = "50 Cash", LocalizedPrice = "$1.99", Description = "A stack of cash" });
		LevelManager levels = null;
		foreach (var (coin, cash, notification, title) in new[] { (1f, 0f, 0f, "1000 Coins"), (0f, 1f, 0f, "50 Cash"), (0f, 0f, 1f, "") })
		{
			var level = new GameObject("LevelManager").AddComponent<LevelManager>();
			var popup = level.popupgraphics = new LevelManager.PopUpGrahics { PopUp = new GameObject("LevelPopUp"), Title = Label("Title"),
				Price = Label("Price"), Description = Label("Description"), Buy = Button("Buy"), Cancel = Button("Cancel") };
			popup.PopUp.SetActive(false);
			level.LevelPopUpDeail = new[] { new LevelManager.LevelBasedPopUp { ShowPopUp = true, WinLoss_Ratio = 0.5f,
				ShowCoinPopUp = true, CoinProbability = coin, Coin = new LevelManager.InAppsforLevel { BundleID = "coin_pack" },
				ShowCashPopUp = true, CashProbability = cash, Cash = new LevelManager.InAppsforLevel { BundleID = "cash_pack" },
				ShowNotification = true, NotificationProbability = notification,
				NotificatonDetails = new LevelManager.Notifications { NotificationTime = 600, NotificationMessage = "Level 1 awaits" } } };
			level.LevelPopUpManager(1);
			Assert.Equal(title, popup.Title.text);
			Assert.Equal(title != "", popup.PopUp.activeSelf);
			levels = level;
		}
		Assert.Contains("[Notification] #1 \"DiosGP\" \"Level 1 awaits\" in 600 s", Output);
		var offer = GameObject.Find("LevelManager").GetComponent<LevelManager>().popupgraphics;
		offer.Buy.onClick.Invoke();
		Assert.Contains("[Billing] purchase coin_pack: not paid", Output);
		offer.Cancel.onClick.Invoke();
		Assert.False(offer.PopUp.activeSelf);

		Assert.Equal(1, levels.GetWinFailRatio(1));
		levels.PostAWin(1);
		levels.PostAFail(1);
		levels.PostAFail(1);
		levels.PostAFail(1);
		Assert.Equal(1 / 3f, levels.GetWinFailRatio(1), 4);
		levels.popupgraphics.Title.text = "";
		levels.LevelPopUpDeail[0].CoinProbability = 1;
		levels.LevelPopUpManager(1);
		Assert.Equal("", levels.popupgraphics.Title.text);
	}

	static EconomyManager Economy()
	{
		var economy = new GameObject("EconomyManager").AddComponent<EconomyManager>();
		economy.economymanager = new[] { 1, 2 }.Select(n => new EconomyManager.Economy { Level = n,
			enemy = new[] { new EconomyManager.Enemy { XP = 5 * n, CountPerLevel = 3 } },
			Leveldesign = new EconomyManager.LevelDesign { Gold = 100 * n, Cash = 400 * n, Score = 1000 * n, LevelXP = 50 * n, KillXP = 20 * n } }).ToArray();
		economy.LevelXPThreshold = new[] { 0, 100, 200 };
		economy.popup = new EconomyManager.PopUp { PopUpObject = new GameObject("GameWon"), Coin = Label("Coin"), Cash = Label("Cash"), XP = Label("XP"),
			Level = Label("Level"), LevelBar = Label("LevelBar"), XPBar = Label("XPBar"), LevelNumber = Label("LevelNumber"), Home = Button("Home"), Replay = Button("Replay") };
		economy.gameObject.SendMessage("Start");
		return economy;
	}

	[Fact]
	public void EconomyManagerRewardsALevelAndShowsTheGameWonPopup()
	{
		var economy = Economy();
		Assert.Equal(new[] { 70, 100, 1000, 15 }, new[] { economy.TotalXpforLevel(1), economy.GoldforThisLevel(1), economy.ScoreforThisLevel(1), economy.KillXP(1) });
		economy.IncrementLevel();
		economy.GameWon();
		var popup = economy.popup;
		Assert.Equal(new[] { "200", "800", "140", "2", "Level  2", "XP     140" },
			new[] { popup.Coin.text, popup.Cash.text, popup.XP.text, popup.LevelNumber.text, popup.LevelBar.text, popup.XPBar.text });
		popup.Home.onClick.Invoke();
		Assert.False(popup.PopUpObject.activeSelf);
	}

	[Fact]
	public void EconomyManagerPaysFullCashOnceAndLevelsUpByXP()
	{
		var economy = Economy();
		economy.OnButtonKill(1);
		Assert.Equal(400, economy.CashforThisLevel(1));
		Assert.Equal(100, economy.CashforThisLevel(1));
		economy.PostXP(90);
		Assert.Equal(1, economy.GetCurrentXPLevel());
		economy.PostXP(20);
		Assert.Equal(2, economy.GetCurrentXPLevel());
		Assert.Equal(10, PlayerPrefs.GetInt("XP"));
		economy.gameObject.SendMessage("Start");
		Assert.Equal(2, economy.GetCurrentXPLevel());
	}
}

public class ServicesSceneTests : Harness
{
	public ServicesSceneTests() : base("Services")
	{
	}

	[Fact]
	public void RemoteSettingsAreSavedAndUsedOnTheNextStart()
	{
		Run("frames 1");
		Assert.Equal("remote-banner", PlayerPrefs.GetString("AdmobBannerID"));
		Assert.Equal("3", PlayerPrefs.GetString("OnPlay"));
		IntegrationManager.Instance.UpdateAdIDs();
		Assert.Equal("remote-unity", IntegrationManager.Instance.UnityAds);
	}

	[Fact]
	public void AFailedSettingsDownloadIsLoggedAndLeavesTheSavedIds()
	{
		PlayerPrefs.SetString("Unity", "saved-unity");
		Get<LoadXML>("LoadXML").url = "file:///nowhere/AdsData.xml";
		Run("frames 1");
		Assert.Contains("ERROR: ", Output);
		Assert.Equal("saved-unity", PlayerPrefs.GetString("Unity"));
	}

	[Fact]
	public void SceneChangeLoadsTheGame()
	{
		Run("click IntegrationManager SceneChangeforHideAdmob");
		Assert.True(Active("GameControllerObj"));
	}
}
