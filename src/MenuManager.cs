/*
 * Runs the main menu. On start it reads audio, steering and quality settings from PlayerPrefs, or
 * writes defaults, and shows the matching toggles. Each choice is stored as three one-hot flags
 * (SteeringWheel, Tilt, Buttons or Low, Medium, High) plus a counter from 1 to 3 (ControlCount or
 * QualityCount). The next and previous handlers move the counter and rewrite all four keys, and
 * GameController later reads the steering flags. Menu buttons play slide animations on the panels.
 * The two mode buttons only set a flag, and Update then starts a single LoadScene coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MenuManager : MonoBehaviour
{
	[Header ("ADS")]

	[Header ("Panels")]
	public GameObject menuPanel;
	public GameObject loadingPanel;
	public Image loadingBar;

	[Header ("Animations")]
	public Animation playButon;
	public Animation menuButtons;
	public Animation selectModePanel;
	public Animation settingsPanel;
	public Animation quitPanel;

	[Header ("Audio Controls")]
	public AudioSource audioManagerForMusic;
	public AudioSource audioManagerForSound;
	public GameObject musicON;
	public GameObject musicOFF;
	public GameObject soundON;
	public GameObject soundOFF;

	[Header ("Car Controls")]
	public GameObject nextControlButton;
	public GameObject prevControlButton;
	public GameObject steeringWheel;
	public GameObject tilt;
	public GameObject buttons;

	[Header ("Quality Levels")]
	public GameObject nextQualityButton;
	public GameObject prevQualityButton;
	public GameObject lowQuality;
	public GameObject mediumQuality;
	public GameObject highQuality;

	[Header ("Game Links")]
	public string moreGamesLink;
	public string rateUsLink;
	public string privacyPolicyLink;

	/// <summary>
	/// 1 is steering wheel, 2 is tilt and 3 is buttons, restored from ControlCount by
	/// LoadPlayerData.
	/// </summary>
	int controlCount;
	/// <summary>
	/// 1 is low, 2 is medium and 3 is high, restored from QualityCount by LoadPlayerData.
	/// </summary>
	int qualityCount;
	bool levelFreeRideLoading;
	bool levelCareerLoading;
	/// <summary>
	/// Stays true once a load starts, so the loading flags, which are never cleared here, cannot
	/// start a second coroutine.
	/// </summary>
	bool loadingLevel;


	void Start()
	{
		LoadPlayerData ();

		OnStartGame ();

		Invoke ("ShowBanner", 3f);
	}

	void ShowBanner()
	{
	}


	void Update()
	{
		// Career is tested first, so if both mode flags are set the LevelSelection scene is
		// loaded.
		if (levelCareerLoading && !loadingLevel)
		{
			StartCoroutine ("LoadScene", "LevelSelection");

			loadingLevel = true;
		}

		else if (levelFreeRideLoading && !loadingLevel)
		{
			StartCoroutine ("LoadScene", "Free Ride");

			loadingLevel = true;
		}
	}


	/// <summary>
	/// Puts the menu into its resting state and clears all loading flags. It also sets
	/// Time.timeScale to 1 so time-based animation runs at normal speed.
	/// </summary>
	public void OnStartGame()
	{
		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonUp");

		menuButtons.Play ("ButtonsSwipeRight");

		loadingPanel.SetActive (false);

		levelFreeRideLoading = false;

		levelCareerLoading = false;

		loadingLevel = false;

		Time.timeScale = 1.0f;
	}


	public void LoadPlayerData()
	{
		// On first run, both music and sound default to on.
		if (!PlayerPrefs.HasKey ("Music"))
		{
			PlayerPrefs.SetInt ("Music", 1);
		}

		if (!PlayerPrefs.HasKey ("Sound"))
		{
			PlayerPrefs.SetInt ("Sound", 1);
		}


		// ------------------------- MUSIC SETUP -----------------------

		if (PlayerPrefs.GetInt("Music") == 1)
		{
			audioManagerForMusic.Play ();

			musicOFF.SetActive (false);

			musicON.SetActive (true);
		}
		else
		{
			musicOFF.SetActive (true);

			musicON.SetActive (false);
		}

		// --------------------- SOUND SETUP -----------------------------

		if (PlayerPrefs.GetInt("Sound") == 1)
		{
			soundOFF.SetActive (false);

			soundON.SetActive (true);
		}
		else
		{
			soundOFF.SetActive (true);

			soundON.SetActive (false);
		}


		// ---------------- CAR CONTROLS SETUP--------------

		if (!PlayerPrefs.HasKey ("SteeringWheel") || !PlayerPrefs.HasKey ("Tilt") || !PlayerPrefs.HasKey ("Buttons"))
		{
			nextControlButton.SetActive (true);

			prevControlButton.SetActive (false);

			PlayerPrefs.SetInt ("SteeringWheel", 1);

			PlayerPrefs.SetInt ("ControlCount", 1);
		}

		// With a one-hot state only one of these three blocks applies. The arrows then match the
		// ends of the 1 to 3 range: no previous arrow on the wheel and no next arrow on buttons.
		if (PlayerPrefs.GetInt("SteeringWheel") == 1)
		{
			steeringWheel.SetActive (true);

			tilt.SetActive (false);

			buttons.SetActive (false);

			nextControlButton.SetActive (true);

			prevControlButton.SetActive (false);

			controlCount = PlayerPrefs.GetInt ("ControlCount");
		}

		if (PlayerPrefs.GetInt("Tilt") == 1)
		{
			steeringWheel.SetActive (false);

			tilt.SetActive (true);

			buttons.SetActive (false);

			nextControlButton.SetActive (true);

			prevControlButton.SetActive (true);

			controlCount = PlayerPrefs.GetInt ("ControlCount");
		}

		if (PlayerPrefs.GetInt("Buttons") == 1)
		{
			steeringWheel.SetActive (false);

			tilt.SetActive (false);

			buttons.SetActive (true);

			nextControlButton.SetActive (false);

			prevControlButton.SetActive (true);

			controlCount = PlayerPrefs.GetInt ("ControlCount");
		}


		// -------------------- QUALITY SETTINGS ------------------------

		if (!PlayerPrefs.HasKey ("Low") || !PlayerPrefs.HasKey ("Medium") || !PlayerPrefs.HasKey ("High"))
		{
			nextQualityButton.SetActive (false);

			prevQualityButton.SetActive (true);

			PlayerPrefs.SetInt ("High", 1);

			PlayerPrefs.SetInt ("QualityCount", 3);
		}

		if (PlayerPrefs.GetInt("Low") == 1)
		{
			// Low, Medium and High map to indices 1, 3 and 5 of the project's QualitySettings
			// list, both here and in the click handlers.
			QualitySettings.SetQualityLevel (1);

			lowQuality.SetActive (true);

			mediumQuality.SetActive (false);

			highQuality.SetActive (false);

			nextQualityButton.SetActive (true);

			prevQualityButton.SetActive (false);

			qualityCount = PlayerPrefs.GetInt ("QualityCount");
		}


		if (PlayerPrefs.GetInt("Medium") == 1)
		{
			QualitySettings.SetQualityLevel (3);

			lowQuality.SetActive (false);

			mediumQuality.SetActive (true);

			highQuality.SetActive (false);

			nextQualityButton.SetActive (true);

			prevQualityButton.SetActive (true);

			qualityCount = PlayerPrefs.GetInt ("QualityCount");
		}


		if (PlayerPrefs.GetInt("High") == 1)
		{
			QualitySettings.SetQualityLevel (5);

			lowQuality.SetActive (false);

			mediumQuality.SetActive (false);

			highQuality.SetActive (true);

			nextQualityButton.SetActive (false);

			prevQualityButton.SetActive (true);

			qualityCount = PlayerPrefs.GetInt ("QualityCount");
		}
	}


	// Menu Panels Transition
	public void OnPlayClick()
	{
		// Every handler plays the click on audioManagerForSound only while the Sound key is 1.
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonDown");

		menuButtons.Play ("ButtonsSwipeLeft");

		selectModePanel.Play ("SelectModeRight");

		loadingPanel.SetActive (false);

		// Opening the mode panel also asks the AdsManager singleton for an interstitial ad, as
		// OnQuitClick does.
		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();
	}


	public void OnSettingsClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonDown");

		menuButtons.Play ("ButtonsSwipeLeft");

		settingsPanel.Play ("SelectModeRight");

		loadingPanel.SetActive (false);
	}


	public void OnQuitClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonDown");

		menuButtons.Play ("ButtonsSwipeLeft");

		quitPanel.Play ("SelectModeRight");

		loadingPanel.SetActive (false);

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();
	}


	public void OnMoreGamesClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Opens the link string set in the inspector, as do the two handlers below.
		Application.OpenURL (moreGamesLink);
	}


	public void OnRateUsClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		Application.OpenURL (rateUsLink);
	}


	public void OnPrivacyPolicyClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		Application.OpenURL (privacyPolicyLink);
	}


	// Game Settings Functions

	// ------------------- MUSIC SETTINGS

	public void MusicONclick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		PlayerPrefs.SetInt ("Music", 1);

		audioManagerForMusic.Play ();

		musicOFF.SetActive (false);

		musicON.SetActive (true);
	}


	public void MusicOFFclick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		PlayerPrefs.SetInt ("Music", 0);

		audioManagerForMusic.Pause  ();

		musicOFF.SetActive (true);

		musicON.SetActive (false);
	}

	// ------------------------ SOUND SETTINGS

	public void SoundONclick()
	{
		// Sound is stored as 1 before the check, so this click is heard. SoundOFFclick stores 0
		// first and plays nothing.
		PlayerPrefs.SetInt ("Sound", 1);

		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		soundOFF.SetActive (false);

		soundON.SetActive (true);
	}


	public void SoundOFFclick()
	{
		PlayerPrefs.SetInt ("Sound", 0);

		soundOFF.SetActive (true);

		soundON.SetActive (false);
	}

	// ---------------------- CAR CONTROLS

	public void ControlNextClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Example: from Tilt (count 2), the increment gives 3 and selects Buttons, then hides the
		// next arrow. Any other resulting count changes nothing visible or saved.
		controlCount += 1;

		if (controlCount == 2)
		{
			steeringWheel.SetActive (false);

			tilt.SetActive (true);

			buttons.SetActive (false);

			nextControlButton.SetActive (true);

			prevControlButton.SetActive (true);

			PlayerPrefs.SetInt ("SteeringWheel", 0);

			PlayerPrefs.SetInt ("Tilt", 1);

			PlayerPrefs.SetInt ("Buttons", 0);

			PlayerPrefs.SetInt ("ControlCount", 2);
		}
		else if (controlCount == 3)
		{
			steeringWheel.SetActive (false);

			tilt.SetActive (false);

			buttons.SetActive (true);

			nextControlButton.SetActive (false);

			prevControlButton.SetActive (true);

			PlayerPrefs.SetInt ("SteeringWheel", 0);

			PlayerPrefs.SetInt ("Tilt", 0);

			PlayerPrefs.SetInt ("Buttons", 1);

			PlayerPrefs.SetInt ("ControlCount", 3);
		}
	}


	public void ControlPrevClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Example: from Tilt (count 2), the decrement gives 1 and selects the steering wheel, then
		// hides the previous arrow.
		controlCount -= 1;

		if (controlCount == 2)
		{
			steeringWheel.SetActive (false);

			tilt.SetActive (true);

			buttons.SetActive (false);

			nextControlButton.SetActive (true);

			prevControlButton.SetActive (true);

			PlayerPrefs.SetInt ("SteeringWheel", 0);

			PlayerPrefs.SetInt ("Tilt", 1);

			PlayerPrefs.SetInt ("Buttons", 0);

			PlayerPrefs.SetInt ("ControlCount", 2);
		}
		else if (controlCount == 1)
		{
			steeringWheel.SetActive (true);

			tilt.SetActive (false);

			buttons.SetActive (false);

			nextControlButton.SetActive (true);

			prevControlButton.SetActive (false);

			PlayerPrefs.SetInt ("SteeringWheel", 1);

			PlayerPrefs.SetInt ("Tilt", 0);

			PlayerPrefs.SetInt ("Buttons", 0);

			PlayerPrefs.SetInt ("ControlCount", 1);
		}
	}

	// ----------------------- QUALITY SETTINGS

	public void QualityNextClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Works like the control steps, but also applies the new quality level at once through
		// QualitySettings.
		qualityCount += 1;

		if (qualityCount == 2)
		{
			lowQuality.SetActive (false);

			mediumQuality.SetActive (true);

			highQuality.SetActive (false);

			nextQualityButton.SetActive (true);

			prevQualityButton.SetActive (true);

			PlayerPrefs.SetInt ("Low", 0);

			PlayerPrefs.SetInt ("Medium", 1);

			PlayerPrefs.SetInt ("High", 0);

			PlayerPrefs.SetInt ("QualityCount", 2);

			QualitySettings.SetQualityLevel (3);

		}
		else if (qualityCount == 3)
		{
			lowQuality.SetActive (false);

			mediumQuality.SetActive (false);

			highQuality.SetActive (true);

			nextQualityButton.SetActive (false);

			prevQualityButton.SetActive (true);

			PlayerPrefs.SetInt ("Low", 0);

			PlayerPrefs.SetInt ("Medium", 0);

			PlayerPrefs.SetInt ("High", 1);

			PlayerPrefs.SetInt ("QualityCount", 3);

			QualitySettings.SetQualityLevel (5);
		}
	}


	public void QualityPrevClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Example: from Medium (count 2), the decrement gives 1, which saves Low and applies
		// quality index 1.
		qualityCount -= 1;

		if (qualityCount == 2)
		{
			lowQuality.SetActive (false);

			mediumQuality.SetActive (true);

			highQuality.SetActive (false);

			nextQualityButton.SetActive (true);

			prevQualityButton.SetActive (true);

			PlayerPrefs.SetInt ("Low", 0);

			PlayerPrefs.SetInt ("Medium", 1);

			PlayerPrefs.SetInt ("High", 0);

			PlayerPrefs.SetInt ("QualityCount", 2);

			QualitySettings.SetQualityLevel (3);
		}
		else if (qualityCount == 1)
		{
			lowQuality.SetActive (true);

			mediumQuality.SetActive (false);

			highQuality.SetActive (false);

			nextQualityButton.SetActive (true);

			prevQualityButton.SetActive (false);

			PlayerPrefs.SetInt ("Low", 1);

			PlayerPrefs.SetInt ("Medium", 0);

			PlayerPrefs.SetInt ("High", 0);

			PlayerPrefs.SetInt ("QualityCount", 1);

			QualitySettings.SetQualityLevel (1);
		}
	}


	/// <summary>
	/// Undoes OnSettingsClick: the settings panel slides back left and the play button and menu
	/// buttons return.
	/// </summary>
	public void SettingsBackClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonUp");

		menuButtons.Play ("ButtonsSwipeRight");

		settingsPanel.Play ("SelectModeLeft");

		loadingPanel.SetActive (false);
	}


	/// <summary>
	/// Undoes OnPlayClick in the same way for the mode selection panel.
	/// </summary>
	public void ModeBackClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (true);

		playButon.Play ("PlayButtonUp");

		menuButtons.Play ("ButtonsSwipeRight");

		selectModePanel.Play ("SelectModeLeft");

		loadingPanel.SetActive (false);
	}


	// Quit Game Confirmation

	public void OnQuitYesClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		// Quitting this way saves PlayerPrefs before the game closes.
		Application.Quit ();
	}


	/// <summary>
	/// Unlike the other back actions, this only reverses the three animations and leaves the active
	/// state of menuPanel and loadingPanel untouched.
	/// </summary>
	public void OnQuitNoClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		playButon.Play ("PlayButtonUp");

		menuButtons.Play ("ButtonsSwipeRight");

		quitPanel.Play ("SelectModeLeft");
	}


	// Game Modes Functions

	public void OnFreeRideClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (false);

		loadingPanel.SetActive (true);

		// Update turns this flag into a single load of the "Free Ride" scene.
		levelFreeRideLoading = true;
	}


	public void OnCareerClick()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			audioManagerForSound.Play ();
		}

		menuPanel.SetActive (false);

		loadingPanel.SetActive (true);

		levelCareerLoading = true;
	}


	IEnumerator LoadScene(string levelName)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);

		while (!async.isDone)
		{
			// Load progress stops at 0.9 before activation, so dividing by 0.9 fills the bar to 1.
			float progress = Mathf.Clamp01(async.progress / 0.9f);

			loadingBar.fillAmount = progress;

			yield return null;
		}
	}
}
