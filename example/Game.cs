// Plays Unity's part for DiosGP: builds the two scenes of the build list in code, with blank placeholders for the art
// and sounds, starts the game as the phone would, and turns typed commands into frames, taps, collisions and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	const float Frame = 1 / 60f;
	static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	static void Main(string[] args)
	{
		PlayerPrefs.path = "PlayerPrefs.txt";
		if (args.Length == 2 && args[0] == "--notification")
			AndroidNotificationManager.LaunchNotificationId = int.Parse(args[1]);
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Run(line);
	}

	// Registers the build list, loads scene 0, runs a frame and moves on to the game.
	public static void Boot()
	{
		Application.productName = "DiosGP";
		Application.bundleIdentifier = "com.example.diosgp";
		SceneManager.scenes.Add(new KeyValuePair<string, Action>("Services", Services));
		SceneManager.scenes.Add(new KeyValuePair<string, Action>("Gameplay", Gameplay));
		SceneManager.LoadScene(0);
		Application.Step(Frame);
		IntegrationManager.Instance.SceneChangeforHideAdmob();
	}

	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w.Length == 0 ? "" : w[0])
			{
				case "frames":
					for (int i = int.Parse(w[1]); i > 0; i--)
						Application.Step(Frame);
					break;
				case "tap":
					Input.buttonDown = true;
					Application.Step(Frame);
					break;
				case "release":
					Input.buttonUp = true;
					Application.Step(Frame);
					break;
				case "move":
					var torso = Find("Torso").transform;
					var shift = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture) - torso.position.x, 0, 0);
					for (int i = 0; i < torso.parent.childCount; i++)
						torso.parent.GetChild(i).position += shift;
					break;
				case "hit":
					Find("Torso").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Find(w[1]) });
					break;
				case "touch":
					Find("Torso").SendMessage("OnTriggerEnter2D", Find(w[1]).GetComponent<Collider2D>());
					break;
				case "click":
					Find(w[1]).SendMessage(w[2], w.Length < 4 ? null : int.TryParse(w[3], out int n) ? n : w[3]);
					break;
				case "background":
				case "resume":
					Application.Broadcast("OnApplicationPause", w[0] == "background");
					break;
				case "screen":
					Print(Find("Canvas").transform, "");
					Print(Find("IntegrationManager").transform, "");
					break;
				case "show":
					Show(Find(w[1]));
					break;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
		{
			Console.WriteLine("malformed command: " + line + " (" + e.Message + ")");
		}
	}

	static GameObject Find(string name) =>
		GameObject.Find(name) ?? (named.TryGetValue(name, out var go) ? go : throw new KeyNotFoundException("no object " + name));

	static void Print(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		var text = t.GetComponent<Text>();
		Console.WriteLine(indent + t.gameObject.name + (text == null ? "" : ": " + text.text));
		for (int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), indent + "  ");
	}

	static void Show(GameObject go)
	{
		var s = go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position;
		if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r)
			s += " sprite " + r.sprite?.name + " colour " + r.color;
		if (go.GetComponent<Image>() is Image image)
			s += " sprite " + image.sprite?.name + " colour " + image.color;
		if (go.GetComponent<Text>() is Text text)
			s += " text \"" + text.text + "\"";
		if (go.GetComponent<MeshRenderer>() is MeshRenderer mesh)
			s += " texture offset " + mesh.material.mainTextureOffset;
		if (go.GetComponent<Camera>() is Camera cam)
			s += " size " + cam.orthographicSize;
		if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body)
			s += body.isKinematic ? " kinematic" : " free";
		if (go.GetComponent<SpringJoint2D>() is SpringJoint2D joint)
			s += " joint " + (joint.enabled ? "on" : "off") + " distance " + joint.distance.ToString("F2", CultureInfo.InvariantCulture);
		if (go.GetComponent<LineRenderer>() is LineRenderer rope)
			s += " rope " + (rope.enabled ? "drawn to " + rope.positions[1] : "hidden");
		if (go.GetComponent<AudioSource>() is AudioSource audio)
			s += (audio.isPlaying ? " playing " : " stopped ") + audio.clip?.name + " volume " + audio.volume.ToString("F2", CultureInfo.InvariantCulture);
		if (go.GetComponent<Animator>() is Animator crowd)
			s += crowd.GetBool("isApplauding") ? " applauding" : " still";
		Console.WriteLine(s);
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		named.TryAdd(name, go);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged") where T : Component, new() =>
		Obj(name, parent, x, y, active, tag).AddComponent<T>();

	static T Add<T>(Component c) where T : Component, new() => c.gameObject.AddComponent<T>();

	static Sprite[] Art(params string[] names) => Array.ConvertAll(names, n => new Sprite { name = n });

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static void Services()
	{
		named.Clear();
		var im = Add<IntegrationManager>("IntegrationManager");
		im.UnityTestAds = true;
		im.HeyzAppFetchatStart = true;
		im.AdmobBannerID = "scene-banner";
		im.AdmobInterstetialID = "scene-interstitial";
		im.HeyzappID = "scene-heyzap";
		im.UnityAds = "scene-unity";
		im.AnalyticsID = "UA-scene";
		im.Analytics = Add<GoogleAnalyticsV4>(im);
		im.StatusTexts = Label("StatusText", im.transform);
		im.PopUp = Obj("PopUp", im.transform, active: false);
		im.PopUpMessage = Label("PopUpMessage", im.PopUp.transform);
		im.notificationmanager = new[]
		{
			new IntegrationManager.NotificationManager { Seconds = 3600, Rewards = 100 },
			new IntegrationManager.NotificationManager { Seconds = 86400, Rewards = 500 },
		};
		Add<LoadXML>("LoadXML").url = "file://" + Path.Combine(AppContext.BaseDirectory, "AdsData.xml");
	}

	static void Gameplay()
	{
		named.Clear();
		var gc = Add<GameController>("GameControllerObj");
		var cam = Add<Camera>("Camera");
		var follow = gc.camController = Add<CamFollowController>(cam);

		// The ragdoll, the rope's anchor and the stand
		var ragdoll = Add<SwingController>("Player", null, 0, 0, false);
		ragdoll.enabled = false;
		var torso = Add<Rigidbody2D>("Torso", ragdoll.transform);
		Add<CollisionDetectors>(torso).gc = gc;
		foreach (var part in new[] { "Head", "HandL", "HandR" })
			Add<Rigidbody2D>(part, ragdoll.transform, part == "Head" ? 0 : 0.5f, part == "Head" ? 1 : 0.5f);
		ragdoll.torso = torso.transform;
		ragdoll.joint1 = Add<SpringJoint2D>(Find("HandL").transform);
		ragdoll.joint2 = Add<SpringJoint2D>(Find("HandR").transform);
		ragdoll.joint1.enabled = ragdoll.joint2.enabled = false;
		Add<LineRenderer>(ragdoll.joint2).enabled = false;
		foreach (var body in new[] { torso, Find("Head").GetComponent<Rigidbody2D>(), ragdoll.joint1.GetComponent<Rigidbody2D>(), ragdoll.joint2.GetComponent<Rigidbody2D>() })
			body.isKinematic = true;
		ragdoll.jointPoint = Add<Rigidbody2D>("RopePoint", null, 5.3f, 6);
		gc.stand = Add<SpriteRenderer>("Stand", null, 0, -1);
		ragdoll.stand = Add<BoxCollider2D>(gc.stand);
		Add<BoxCollider2D>("Ground", null, 0, -5, tag: "Ground");
		gc.player = torso.transform;
		gc.IdleCharacter = Obj("IdleCharacter");
		gc.helmets = new[] { Add<SpriteRenderer>("IdleHelmet", gc.IdleCharacter.transform), Add<SpriteRenderer>("Helmet", Find("Head").transform) };
		gc.eyesObj = Add<SpriteRenderer>("Eyes", Find("Head").transform);
		gc.eyesObj.sprite = (gc.expressions = Art("eyes_happy", "eyes_sad"))[0];
		gc.playerShockObject = Obj("PlayerShock", torso.transform, active: false);
		gc.helmetColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
		follow.player = torso.transform;

		// The circus
		gc.spotObject = Obj("Spot", null, 0, 0, false);
		gc.curtains = new[] { Add<SpriteRenderer>("CurtainL"), Add<SpriteRenderer>("CurtainR") };
		gc.curtainSprite = Art("curtain_red", "curtain_blue");
		gc.standSprites = Art("stand_red", "stand_blue");
		gc.backgroundObjects = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var scroll = Add<BackgroundScrollController>("Circus" + i, null, 0, 0, i == 0);
			Add<MeshRenderer>(scroll);
			scroll.player = torso.transform;
			scroll.speed = 0.05f;
			gc.backgroundObjects[i] = scroll.gameObject;
		}
		var pool = Add<BackgroundPoolController>("BackgroundPool");
		for (int i = 0; i < 3; i++)
			Add<SpriteRenderer>("Tile" + i, pool.transform, i * 20f, -4);
		pool.objToPool = pool.transform.GetChild(0);
		pool.camObj = cam.transform;

		// The hurdles, each with its candies
		var hurdles = Add<HurdlePoolController>("HurdlePool");
		hurdles.player = torso.transform;
		hurdles.hurdleGenratingPoint = new Vector3(20, 0, 0);
		for (int g = 0; g < 2; g++)
		{
			var group = Obj("Hurdles" + g, hurdles.transform);
			for (int i = 0; i < 6; i++)
			{
				var hurdle = Add<HurdleDisablingController>("Hurdle", group.transform, 0, 0, false, "Hurdle");
				hurdle.candies = new GameObject[3];
				for (int c = 0; c < 3; c++)
					hurdle.candies[c] = Add<BoxCollider2D>("Candy", hurdle.transform, c - 1, 3, tag: "Candy").gameObject;
			}
		}

		// Effects, music and sounds
		gc.shockScreenEffectObj = Obj("ShockScreen", null, 0, 0, false);
		gc.shockHurdleParticles = Obj("ShockHurdle", null, 0, 0, false);
		gc.candyCollectionParticles = Obj("CandyParticles");
		var best = Add<BestParticlesController>("BestParticles");
		best.cam = cam.transform;
		for (int i = 0; i < 3; i++)
			Obj("Sparkle" + i, best.transform, i, 0, false);
		gc.music = Add<MusicController>("Music");
		Add<AudioSource>(gc.music);
		gc.music.musics = new[] { new AudioClip { name = "circus_march" }, new AudioClip { name = "circus_waltz" } };
		gc.crowdSound = Add<AudioSource>("Crowd");
		gc.crowdAnimators = new[] { Add<Animator>("CrowdRow0"), Add<Animator>("CrowdRow1"), Add<Animator>("CrowdRow2") };
		gc.dyingSound = Add<AudioSource>("DyingSound");

		// Services in the game
		gc.playservices = Add<PlayServiceStartup>("PlayServices");
		gc.playservices.acheivementIds = new[] { "achievement_300", "achievement_500", "achievement_700", "achievement_800", "achievement_900" };
		Obj("AllAds").AddComponent<AllAds>();
		Obj("IAPs").AddComponent<IAPs>();

		// The UI
		var ui = gc.ui = Add<UIController>("Canvas");
		ui.gc = gc;
		ui.bestParticles = best;
		ui.btnSound = Add<AudioSource>("ButtonSound");
		ui.mainMenu = Obj("MainMenu", ui.transform);
		ui.totalCoinsText = Label("TotalCoins", ui.mainMenu.transform);
		ui.helmetBtn = Add<Image>("HelmetBtn", ui.mainMenu.transform);
		ui.soundBtn = Add<Image>("SoundBtn", ui.mainMenu.transform);
		ui.soundSprites = Art("sound_off", "sound_on");
		ui.circusBtns = new[] { Add<Image>("CircusBtn0", ui.mainMenu.transform), Add<Image>("CircusBtn1", ui.mainMenu.transform) };
		ui.circusLock = Obj("CircusLock", ui.circusBtns[1].transform);
		ui.selectedCircusColor = new Color(1, 1, 1);
		ui.circusColor = new Color(0.5f, 0.5f, 0.5f);
		var profile = Add<LeaderBoardManager>("Profile", ui.transform);
		profile.UserIcon = Add<Image>("UserIcon", profile.transform);
		profile.UserName = Label("UserName", profile.transform);
		profile.defaultTexture = new Texture2D(1, 1) { name = "default_avatar" };
		ui.hud = Obj("HUD", ui.transform);
		ui.scoreText = Label("Score", ui.hud.transform);
		ui.candiesText = Label("Candies", ui.hud.transform);
		ui.pauseBtn = Add<Image>("PauseBtn", ui.hud.transform);
		ui.pauseSprites = Art("pause", "play");
		ui.gameOverPopup = Obj("GameOverPopup", ui.transform);
		Label("GameOverTitle", ui.gameOverPopup.transform, "Game Over");
		ui.gameOverScoreText = Label("GameOverScore", ui.gameOverPopup.transform);
		ui.bestScoreText = Label("BestScore", ui.gameOverPopup.transform);
		ui.storeMenu = Obj("StoreMenu", ui.transform);
		Label("StoreTitle", ui.storeMenu.transform, "Store: a coin pack of 4000 coins");
		ui.rateUsPopup = Obj("RateUsPopup", ui.transform);
		Label("RateUsTitle", ui.rateUsPopup.transform, "Enjoying DiosGP? Rate us!");
		ui.fadeImage = Add<Image>("Fade", ui.transform);
		ui.fadeImage.color = new Color(0, 0, 0);
	}
}
