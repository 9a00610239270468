/*
 * Runs the HUD for a level that pauses through GameController.isPaused rather than through the
 * time scale. It switches the gameplay, pause, fail, complete and loading panels, and it forwards
 * engine, gear and reset buttons to the car controller and dashboard. It also loads scenes
 * asynchronously while filling a loading bar. Sound and Music are read from PlayerPrefs on every
 * call, with 1 meaning on. Start must run before any panel method, because it fetches the tagged
 * audio-source group those methods toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIManager : MonoBehaviour {
	
	[Header ("Panels")]
	public GameObject gamePlayPanel;
	public GameObject pauseMenuPanel;
	public GameObject lvlFailPanel;
	public GameObject lvlCompletePanel;
	public GameObject modeSelectionPanel;
	public GameObject modesPanel;
	public GameObject lvlSelectionPanelCityToCity;
	public GameObject lvlSelectionPanelWithinCity;
	public GameObject backButton;
	public GameObject loadingPanel;
	public Image loadingBar;
	public GameObject fadeInScreen;
	public GameObject allAudioSources;

	[Header ("CarSettings")]
	public GameObject backMirror;
	public GameObject engineBox;
	public GameObject engineOn;
	public GameObject engineOff;
	public GameObject gearBox;
	public GameObject gearD;
	public GameObject gearR;

	[Header ("Audio Manager")]
	public AudioSource audioSourceForSound;
	public AudioSource audioSourceForMusic;
	public AudioClip busHorn;

	[Header("Timer")]
	public Text timerMinText;
	public Text timerSecText;

	/// <summary>
	/// Tracks whether backMirror is showing; Start sets both to off.
	/// </summary>
	bool backMirrorBool;

	void Start () {

		// The scene needs an object tagged AudioSources. FindWithTag returns null otherwise, and
		// each SetActive on the group would then fail.
		allAudioSources = GameObject.FindWithTag ("AudioSources");

		if (PlayerPrefs.GetInt ("Music") == 1) {
			audioSourceForMusic.Play ();
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			allAudioSources.SetActive (true);
		} else {
			allAudioSources.SetActive (false);
		}

		backMirrorBool = false;
		backMirror.SetActive (false);

		GearD ();
		OnStartGame ();
	}

	void Update () 
	{
		

	}
		
	/// <summary>
	/// Shows only the gameplay panel, turns the audio group on only while Sound is on and clears
	/// the pause flag. Both Start and resume end here.
	/// </summary>
	void OnStartGame()
	{

		gamePlayPanel.SetActive (true);
		pauseMenuPanel.SetActive (false);
		lvlFailPanel.SetActive (false);
		lvlCompletePanel.SetActive (false);
		loadingPanel.SetActive (false);
		allAudioSources.SetActive (PlayerPrefs.GetInt ("Sound") == 1);
		// Resume ends here, so clearing this flag is the step that unpauses. This class never
		// changes the time scale.
		GameController.isPaused = false;

	}

	public void OnHornClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.PlayOneShot (busHorn, 0.8f);
		}else{
			print("Turn On Sound To Hear");
		}
	}

	public void OnPauseClick()
	{

		if (PlayerPrefs.GetInt ("Music") == 1) {
			// Music plays at full volume while paused and drops back to 0.5 on resume.
			audioSourceForMusic.volume = 1;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}

		gamePlayPanel.SetActive (false);
		pauseMenuPanel.SetActive (true);
		lvlFailPanel.SetActive (false);
		lvlCompletePanel.SetActive (false);
		allAudioSources.SetActive (false);
		// Pausing is signalled only through this static flag, and the game clock keeps running.
		GameController.isPaused = true;

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();

	}

	public void OnResumeClick()
	{

		if (PlayerPrefs.GetInt ("Music") == 1) {
			audioSourceForMusic.volume = 0.5f;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}
		OnStartGame ();
	}

	public void OnRestartClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}

		// Reloads the current scene by index. The static isPaused is cleared when the new scene's
		// Start calls OnStartGame.
		Application.LoadLevel (Application.loadedLevel);

	}

	public void OnMenuClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}

		loadingPanel.SetActive (true);
		// The loading panel is shown before the load starts, because NextLevel only updates its
		// bar.
		StartCoroutine ("NextLevel","MainMenu");

	}

	public void OnLevelFail()
	{
		gamePlayPanel.SetActive (false);
		pauseMenuPanel.SetActive (false);
		lvlFailPanel.SetActive (true);
		lvlCompletePanel.SetActive (false);
		allAudioSources.SetActive (false);

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();
	}

	public void OnLevelComplete()
	{
		gamePlayPanel.SetActive (false);
		pauseMenuPanel.SetActive (false);
		lvlFailPanel.SetActive (false);
		lvlCompletePanel.SetActive (true);
		allAudioSources.SetActive (false);

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();

	}

	public void OnLevelSelection()
	{
		gamePlayPanel.SetActive (false);
		pauseMenuPanel.SetActive (false);
		lvlFailPanel.SetActive (false);
		lvlCompletePanel.SetActive (false);
		// The panel needs an Animation component holding a clip with this name.
		modeSelectionPanel.GetComponent<Animation> ().Play ("SelectModeRight");
	}

	#region car_control


	/// <summary>
	/// Gear index 0 goes with the D indicator and index 1 with R. Start and ResetBus both return to
	/// index 0.
	/// </summary>
	public void GearD()
	{
		gearD.SetActive (true);
		gearR.SetActive (false);
		gearBox.GetComponent<RCC_UIDashboardButton>().ChangeGear (0);
	}

	public void GearR()
	{
		gearD.SetActive (false);
		gearR.SetActive (true);
		gearBox.GetComponent<RCC_UIDashboardButton>().ChangeGear (1);
	}

	public void EngineON()
	{
		engineOn.SetActive (true);
		engineOff.SetActive (false);
		engineBox.GetComponent<RCC_CarControllerV3>().StartEngineBus ();
	}

	public void EngineOFF()
	{
		engineOn.SetActive (false);
		engineOff.SetActive (true);
		engineBox.GetComponent<RCC_CarControllerV3> ().StopEngineBus();
	}

	public void ResetBus()
	{
		engineBox.GetComponent<RCC_CarControllerV3>().ResetCar ();
		GearD ();
	}

	public void EnableDisableBackMirror()
	{
		// Flips the mirror and its flag together, so they stay in step.
		if (backMirrorBool == false) 
		{
			backMirror.SetActive (true);
			backMirrorBool = true;
		} 
		else if(backMirrorBool == true)
		{
			backMirror.SetActive (false);
			backMirrorBool = false;
		}
	}
	#endregion


	public void OnNextLevel(string levelName)
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}
		StartCoroutine ("NextLevel",levelName);

	}

	IEnumerator NextLevel(string lvlName)
	{

		AsyncOperation async = SceneManager.LoadSceneAsync (lvlName);

		while (!async.isDone) 
		{
			// Loading reports progress up to 0.9 before activation, so dividing by 0.9 fills the
			// whole bar. For example, 0.45 shows as half and 0.9 shows as full.
			float progress = Mathf.Clamp01 (async.progress / 0.9f);
			loadingBar.fillAmount = progress;
			yield return null;
		}

	}

}
