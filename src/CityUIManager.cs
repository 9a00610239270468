/*
 * Runs the in-game HUD for a city level. It switches which of the gameplay, pause, fail, complete
 * and loading panels is visible, and it forwards engine, gear and reset buttons to the car
 * controller and dashboard components. It also loads other scenes asynchronously while filling a
 * loading bar. Sound and Music are read from PlayerPrefs on each call, with 1 meaning on.
 * CrashManager and DropPassengers write the cash, passenger and mood widgets directly, and
 * DropPassengers calls OnLevelComplete. Start must run before any panel method, because it fetches
 * the audio-source group that those methods toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CityUIManager : MonoBehaviour {

	[Header ("Panels")]
	public GameObject gamePlayPanel;
	public GameObject pauseMenuPanel;
	public GameObject lvlFailPanel;
	public GameObject lvlCompletePanel;
	public GameObject lvlSelectionPanel;
	public GameObject loadingPanel;
	public Image loadingBar;
	public GameObject fadeInScreen;
	public GameObject wrongParking;
	public GameObject allAudioSources;

	[Header ("TimerSettings")]
	public Text timerMinText;
	public Text timerSecText;

	[Header ("MoodImages")]
	public Image moodIamge;
	public Image moodBar;
	public Sprite happyMood;
	public Sprite fearMood;
	public Sprite angryMood;

	[Header ("PassengerStats")]
	public Text cashText;
	public Text noOfPassengerPickedText;
	public Animation cashMinusAnim;
	public Text finalCashText;
	public Text finalPassengers;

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


	/// <summary>
	/// Tracks whether backMirror is showing. Start sets both to off, so the toggle begins in step.
	/// </summary>
	bool backMirrorBool;

	/// <summary>
	/// Shows only the gameplay panel and turns the audio-source group back on while Sound is on.
	/// Start and OnResumeClick both end here.
	/// </summary>
	void OnStartGame()
	{
		gamePlayPanel.SetActive (true);
		pauseMenuPanel.SetActive (false);
		lvlFailPanel.SetActive (false);
		lvlCompletePanel.SetActive (false);
		loadingPanel.SetActive (false);
		allAudioSources.SetActive (PlayerPrefs.GetInt ("Sound") == 1);
	}

	void Start () 
	{
		// Replaces any Inspector value with the object tagged AudioSources. The scene needs one,
		// because FindWithTag returns null otherwise and every SetActive on the group would then
		// fail.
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

		// Puts the dashboard in gear index 0 and shows the D indicator before the first frame.
		GearD ();
		OnStartGame ();

	}

	void Update () 
	{
		
	}

	public void EngineON()
	{
		engineOn.SetActive (true);
		engineOff.SetActive (false);
		engineBox.GetComponent<RCC_CarControllerV3> ().StartEngineBus ();
	}

	public void EngineOFF()
	{
		engineOn.SetActive (false);
		engineOff.SetActive (true);
		engineBox.GetComponent<RCC_CarControllerV3> ().StopEngineBus();
	}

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


	public void ResetBus()
	{
		engineBox.GetComponent<RCC_CarControllerV3>().ResetCar ();
		GearD ();
	}

	public void OnHornClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.PlayOneShot (busHorn, 0.8f);
		}else{
			print("Turn On Sound To Hear");
		}
	}
		
	public void EnableDisableBackMirror()
	{
		// Flips the mirror and its flag together, so the next call does the opposite.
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

	public void OnPauseClick()
	{

		// Music plays at full volume while paused, and OnResumeClick brings it back to 0.5.
		if (PlayerPrefs.GetInt ("Music") == 1) {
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

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();


		// Uses a near-zero scale rather than 0. Game time runs a thousand times slower, so one
		// real second advances it by about a millisecond. Resume and restart set it back to 1.
		Time.timeScale = 0.001f;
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
		Time.timeScale = 1f;

	}

	public void OnRestartClick()
	{
		// Time.timeScale is global and survives a scene load. Without this reset, a restart from
		// the pause menu would start the reloaded scene slowed down.
		if (Time.timeScale != 1.0f) {
			Time.timeScale = 1f;
		}

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}


		Application.LoadLevel (Application.loadedLevel);

	}

	public void OnMenuClick()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			audioSourceForSound.Play ();
		}

		loadingPanel.SetActive (true);
		// The coroutine is started by name, so it receives "MainMenu" as its single argument. The
		// loading panel is shown first because NextLevel only fills its bar.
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

		// Copies the cash exactly as the HUD shows it, including crash deductions, together with
		// the static passenger count kept by DropPassengers.
		finalCashText.text = cashText.text;
		finalPassengers.text = DropPassengers.totalPassengers.ToString ();

		GenericSingleton<AdsManager>.Instance.ShowInterstitialAd ();

	}
		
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
			// Loading progress climbs to 0.9 and reaches 1 only on activation, so dividing by 0.9
			// spans the whole bar. For example, 0.45 shows as 0.5, and 0.9 or more clamps to 1.
			float progress = Mathf.Clamp01 (async.progress / 0.9f);
			loadingBar.fillAmount = progress;
			yield return null;
		}

	}


}
