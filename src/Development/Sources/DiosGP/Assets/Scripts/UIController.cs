using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIController : MonoBehaviour {
	public GameController gc;
	public AudioSource btnSound;
	public BestParticlesController bestParticles;

	public GameObject mainMenu, hud, gameOverPopup, storeMenu, rateUsPopup, circusLock;
	public Text scoreText, candiesText, totalCoinsText, gameOverScoreText, bestScoreText;
	public Image fadeImage, helmetBtn, pauseBtn, soundBtn;
	public Image[] circusBtns;
	public Sprite[] pauseSprites, soundSprites;
	public Color selectedCircusColor, circusColor;

	public void enableMainMenu()
	{
		mainMenu.SetActive (true);
		hud.SetActive (false);
		gameOverPopup.SetActive (false);
		storeMenu.SetActive (false);
		rateUsPopup.SetActive (false);
	}

	public void hideMainMenu()
	{
		mainMenu.SetActive (false);
		hud.SetActive (true);
		updateScore (0);
		updateCandiesCounter (0);
	}

	public void updateScore(int score)
	{
		scoreText.text = score.ToString ();
	}

	public void updateCandiesCounter(int candies)
	{
		candiesText.text = candies.ToString ();
	}

	public void updateTotalCandies()
	{
		totalCoinsText.text = PlayerPrefs.GetInt ("TotalCoins", 0).ToString ();
	}

	public void showGameOverPopup(int score)
	{
		hud.SetActive (false);
		gameOverPopup.SetActive (true);
		gameOverScoreText.text = score.ToString ();
		if (score > PlayerPrefs.GetInt ("BestScore", 0)) {
			PlayerPrefs.SetInt ("BestScore", score);
			bestParticles.showParticles ();
			gc.playservices.postScoreToLeaderBoard (score);
		}
		bestScoreText.text = PlayerPrefs.GetInt ("BestScore", 0).ToString ();
	}

	public void hideGameOverPopUp()
	{
		gameOverPopup.SetActive (false);
	}

	public void openStoreMenu()
	{
		storeMenu.SetActive (true);
	}

	public void closeStoreMenu()
	{
		btnSound.Play ();
		storeMenu.SetActive (false);
	}

	public void showRateusPopup()
	{
		rateUsPopup.SetActive (true);
	}

	public void rateUsOnClick()
	{
		btnSound.Play ();
		PlayerPrefs.SetInt ("HasRated", 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
		rateUsPopup.SetActive (false);
	}

	public void neverRateOnClick()
	{
		btnSound.Play ();
		PlayerPrefs.SetInt ("NeverRate", 1);
		rateUsPopup.SetActive (false);
	}

	public void updateCircusBtns()
	{
		for (int i = 0; i < circusBtns.Length; i++)
			circusBtns [i].color = i == Globals.circusIndex ? selectedCircusColor : circusColor;
		circusLock.SetActive (PlayerPrefs.GetInt ("ThemeLocked", 0) == 0);
	}

	public void setHelmetBtnColor(Color color)
	{
		helmetBtn.color = color;
	}

	public void updatePauseBtn()
	{
		pauseBtn.sprite = pauseSprites [Time.timeScale == 0 ? 1 : 0];
	}

	public void checkForSounds()
	{
		int sound = PlayerPrefs.GetInt ("Sound", 1);
		AudioListener.volume = sound;
		soundBtn.sprite = soundSprites [sound];
	}

	public void soundBtnOnClick()
	{
		PlayerPrefs.SetInt ("Sound", 1 - PlayerPrefs.GetInt ("Sound", 1));
		checkForSounds ();
		btnSound.Play ();
	}

	public void fadeScreen()
	{
		StartCoroutine (fade ());
	}

	IEnumerator fade()
	{
		fadeImage.gameObject.SetActive (true);
		Color color = fadeImage.color;
		for (color.a = 1; color.a > 0; color.a -= Time.deltaTime) {
			fadeImage.color = color;
			yield return null;
		}
		fadeImage.gameObject.SetActive (false);
		gc.canPlayGame ();
	}
}
