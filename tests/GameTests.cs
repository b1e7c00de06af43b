// The game, played through the example's commands, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using SA.Google.Library;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : Harness
{
	static int Coins => PlayerPrefs.GetInt("TotalCoins");

	// A run to the given distance, a crash into a hurdle, the game-over popup and the mixed ad a second later.
	static void GameOver(int score)
	{
		StartRun();
		Run("move " + score, "frames 1", "hit Hurdle", "frames 185");
	}

	// The x of each active child of the named objects, in order.
	static List<float> Laid(params string[] parents) =>
		parents.Select(name => GameObject.Find(name).transform).SelectMany(p => Enumerable.Range(0, p.childCount).Select(p.GetChild))
			.Where(t => t.gameObject.activeSelf).Select(t => t.position.x).OrderBy(x => x).ToList();

	[Fact]
	public void BootShowsTheSavedMenuAndTheGameStartsWhenTheFadeEnds()
	{
		PlayerPrefs.SetInt("TotalCoins", 150);
		PlayerPrefs.SetInt("HelmetIndex", 2);
		PlayerPrefs.SetInt("CircusIndex", 1);
		PlayerPrefs.SetInt("ThemeLocked", 1);
		SceneManager.LoadScene("Gameplay");
		Assert.Equal("150", Text("TotalCoins"));
		Assert.Equal(new Color(0, 1, 0), Get<Image>("HelmetBtn").color);
		Assert.Equal("curtain_blue", Get<SpriteRenderer>("CurtainL").sprite.name);
		Assert.True(Active("Circus1") && Get<AudioSource>("Crowd").isPlaying);
		Run("click GameControllerObj startBtnOnClick");
		Assert.False(Active("HUD"));
		StartRun();
		Assert.Equal(0.7f, Get<AudioSource>("Music").volume, 3);
		Assert.True(Active("HUD"));
	}

	[Fact]
	public void StartShowsTheRagdollAndTheScoreIsTheDistance()
	{
		StartRun();
		Assert.False(Active("MainMenu") || Active("IdleCharacter"));
		Assert.True(Active("Player") && Active("Spot"));
		Run("move 42", "frames 1");
		Assert.Equal("42", Text("Score"));
	}

	[Fact]
	public void TapThrowsTheRopeAheadHoldPullsAndReleaseLetsGo()
	{
		StartRun();
		Run("move 10", "tap");
		var joint = Get<SpringJoint2D>("HandR");
		Assert.False(Get<Rigidbody2D>("Torso").isKinematic || Get<BoxCollider2D>("Stand").enabled);
		Assert.Equal(15.3f, GameObject.Find("RopePoint").transform.position.x, 3);
		Assert.True(joint.enabled && Get<SpringJoint2D>("HandL").enabled && Get<LineRenderer>("HandR").enabled);
		float thrown = joint.distance;
		Run("frames 30");
		Assert.Equal(thrown - 2, joint.distance, 2);
		Run("release");
		Assert.False(joint.enabled || Get<LineRenderer>("HandR").enabled);
	}

	[Fact]
	public void CameraFollowsZoomsInOnACrashAndBackAtGameOver()
	{
		StartRun();
		Run("move 30", "frames 1");
		var cam = Get<Camera>("Camera");
		Assert.Equal(30, cam.transform.position.x);
		Run("hit Hurdle");
		Assert.True(cam.orthographicSize < 5);
		Run("frames 125");
		Assert.Equal(5, cam.orthographicSize);
	}

	[Fact]
	public void HurdlesAndBackgroundTilesAreRecycledBehindThePlayer()
	{
		StartRun();
		Assert.Equal(new List<float> { 20, 60, 100, 140 }, Laid("Hurdles0", "Hurdles1"));
		Run("move 61", "frames 241");
		Assert.Equal(new List<float> { 60, 100, 140, 180 }, Laid("Hurdles0", "Hurdles1"));
		Assert.Equal(new List<float> { 60, 80, 100 }, Laid("BackgroundPool"));
		Assert.Equal(61 * 0.05f, Get<MeshRenderer>("Circus0").material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void TouchingACandyHidesItAndCountsIt()
	{
		StartRun();
		var candy = GameObject.Find("Candy");
		Run("touch Candy");
		Assert.False(candy.activeSelf);
		Assert.Equal("1", Text("Candies"));
		Assert.True(Active("CandyParticles(Clone)"));
	}

	[Fact]
	public void CrashLetsGoSlowsDownAndEndsInTheGameOverPopup()
	{
		GooglePlayManager.Instance.scores.Clear();
		StartRun();
		Run("touch Candy", "tap", "move 250", "frames 1", "hit Hurdle");
		Assert.Equal(0.25f, Time.timeScale);
		Assert.Equal("eyes_sad", Get<SpriteRenderer>("Eyes").sprite.name);
		Assert.True(Active("ShockScreen") && Active("PlayerShock") && Active("ShockHurdle"));
		Run("tap");
		Assert.False(Get<SpringJoint2D>("HandR").enabled);
		Run("frames 125");
		Assert.True(Get<AudioSource>("Music").volume < 0.7f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("250", Text("GameOverScore"));
		Assert.Equal("250", Text("BestScore"));
		Assert.True(Get<Animator>("CrowdRow0").GetBool("isApplauding") && Active("Sparkle0"));
		Assert.Equal(1, Coins);
		Assert.Equal(250, GooglePlayManager.Instance.scores["YOUR_LEADERBOARD_ID"]);
	}

	[Fact]
	public void GroundCrashHasNoShockAndAnOldBestStays()
	{
		PlayerPrefs.SetInt("BestScore", 900);
		StartRun();
		Run("move 100", "frames 1", "hit Ground");
		Assert.False(Active("ShockScreen") || Active("ShockHurdle"));
		Run("frames 125");
		Assert.Equal("900", Text("BestScore"));
		Assert.False(Active("Sparkle0"));
	}

	[Fact]
	public void EverySecondGameOverPlaysAVideoElseAsksForARating()
	{
		Globals.sessionNumber = 1;
		GameOver(250);
		Assert.Contains("[UnityAds] video: Finished", Output);
		Assert.False(Active("RateUsPopup"));
		Run("click GameControllerObj playFromGameOver");
		GameOver(250);
		Assert.True(Active("RateUsPopup"));
		Run("click Canvas rateUsOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("HasRated"));
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.diosgp", Output);
		Assert.False(Active("RateUsPopup"));
	}

	[Fact]
	public void NoRatingAtLowScoresOrOnceDeclinedAndNoAdsOnceACoinPackIsBought()
	{
		Globals.sessionNumber = 0;
		GameOver(150);
		Assert.False(Active("RateUsPopup"));
		Run("click GameControllerObj playFromGameOver");
		Globals.sessionNumber = 0;
		GameOver(250);
		Run("click Canvas neverRateOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("NeverRate"));
		Run("click GameControllerObj playFromGameOver");
		Globals.sessionNumber = 0;
		GameOver(250);
		Assert.False(Active("RateUsPopup"));
		PlayerPrefs.SetInt("ProductPurchased", 1);
		Run("click GameControllerObj playFromGameOver");
		GameOver(250);
		Assert.DoesNotContain("[UnityAds] video", Output);
		Assert.Equal(1, Globals.sessionNumber);
	}

	[Fact]
	public void PlayAgainLoadsTheGameplaySceneAnew()
	{
		GameOver(50);
		var before = Get<GameController>("GameControllerObj");
		Run("click GameControllerObj playFromGameOver");
		Assert.NotSame(before, Get<GameController>("GameControllerObj"));
		Assert.True(Active("MainMenu") && !Active("GameOverPopup"));
	}

	[Fact]
	public void CircusThemeCostsTwoThousandCoinsOnceAndOpensTheStoreWhenShort()
	{
		PlayerPrefs.SetInt("TotalCoins", 1500);
		Run("click GameControllerObj updateCircusEnvoirment 1");
		Assert.True(Active("StoreMenu") && Active("Circus0") && !Active("Circus1"));
		PlayerPrefs.SetInt("TotalCoins", 2500);
		Run("click GameControllerObj updateCircusEnvoirment 1");
		Assert.Equal(500, Coins);
		Assert.Equal("500", Text("TotalCoins"));
		Assert.True(Active("Circus1") && !Active("Circus0") && !Active("CircusLock"));
		Assert.Equal("stand_blue", Get<SpriteRenderer>("Stand").sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt("CircusIndex"));
		Run("click GameControllerObj updateCircusEnvoirment 0");
		Assert.Equal(500, Coins);
		Assert.True(Active("Circus0"));
	}

	[Fact]
	public void HelmetColourCyclesAndWrapsAround()
	{
		Run("click GameControllerObj helmetBtnOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("HelmetIndex"));
		Assert.Equal(new Color(0, 0, 1), Get<SpriteRenderer>("IdleHelmet").color);
		Run("click GameControllerObj helmetBtnOnClick", "click GameControllerObj helmetBtnOnClick", "click GameControllerObj helmetBtnOnClick");
		Assert.Equal(0, PlayerPrefs.GetInt("HelmetIndex"));
		Assert.Equal(new Color(1, 0, 0), Get<Image>("HelmetBtn").color);
	}

	[Fact]
	public void PauseButtonTogglesTime()
	{
		StartRun();
		Run("click GameControllerObj pauseBtnOnClick");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("play", Get<Image>("PauseBtn").sprite.name);
		Run("click GameControllerObj pauseBtnOnClick");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("pause", Get<Image>("PauseBtn").sprite.name);
	}

	[Fact]
	public void SoundButtonTurnsSoundOffAndTheSettingIsKept()
	{
		Run("click Canvas soundBtnOnClick");
		Assert.Equal(0, AudioListener.volume);
		SceneManager.LoadScene("Gameplay");
		Assert.Equal("sound_off", Get<Image>("SoundBtn").sprite.name);
		Run("click Canvas soundBtnOnClick");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RewardedVideoGivesAHundredCoins()
	{
		Run("click GameControllerObj playRewardedVideo");
		Assert.Equal(100, Coins);
		Assert.Equal("100", Text("TotalCoins"));
	}

	[Fact]
	public void UnpaidCoinPackGivesNothingAndAPaidOneFourThousandCoins()
	{
		Run("click IAPs Purchase_CoinPackOne");
		Assert.Equal(0, Coins);
		Assert.Contains("[AndroidMessage] Purchase Failed", Output);
		AndroidInAppPurchaseManager.NextPurchasePaid = true;
		Run("click IAPs Purchase_CoinPackOne");
		Assert.Equal(4000, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("ProductPurchased"));
		GPaymnetManagerExample.consume("android.test.refunded");
	}

	[Fact]
	public void MoreGamesOpensTheStorePage()
	{
		Run("click GameControllerObj moreGamesOnClick");
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/dev?id=", Output);
	}

	[Fact]
	public void PlayGamesSignsInOnTheFirstSessionAndShowsItsScreens()
	{
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		Globals.isNewSession = true;
		SceneManager.LoadScene("Gameplay");
		Run("frames 1");
		Assert.True(GooglePlayConnection.Instance.IsConnected);
		Assert.Equal("player", Text("UserName"));
		Run("click PlayServices showLeaderboard", "click PlayServices showAcheivementsUI", "click Profile actionOfProfile");
		Assert.Contains("[PlayGames] achievements", Output);
		Assert.Equal(2, Output.Split("[PlayGames] leaderboards").Length - 1);
	}

	[Fact]
	public void ProfileWidgetConnectsASignedOutPlayer()
	{
		GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
		Globals.isNewSession = false;
		SceneManager.LoadScene("Gameplay");
		Run("frames 1");
		Assert.Equal("Player Disconnected", Text("UserName"));
		Run("click Profile actionOfProfile");
		Assert.Equal("player", Text("UserName"));
	}

	[Fact]
	public void AchievementsAreUnlockedByScore()
	{
		GooglePlayManager.Instance.achievements.Clear();
		GameOver(750);
		Assert.Equal(new HashSet<string> { "achievement_300", "achievement_500", "achievement_700" }, GooglePlayManager.Instance.achievements);
	}
}
