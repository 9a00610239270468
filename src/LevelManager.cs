/*
 * Drives the level selection screen. Start makes sure each unlock key exists in PlayerPrefs and
 * shows a lock overlay for every level whose key is not 1. The button handlers swap between the
 * mode panel and the two level lists and play a click when sound is on. LoadLevel only records the
 * scene name and shows the loading panel. The next Update then starts LoadScene, which loads that
 * scene asynchronously and fills the loading bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
	public GUIManager uiManager;
	/// <summary>
	/// Index 0 to 4 matches Level3Unlocked to Level7Unlocked, so the array needs at least five
	/// elements.
	/// </summary>
	public GameObject[] lockButtons;
	/// <summary>
	/// Index 0 to 3 matches CityLevel2Unlocked to CityLevel5Unlocked, so the array needs at least
	/// four elements.
	/// </summary>
	public GameObject[] lockButtonsWithinCity;
	string levelName;
	/// <summary>
	/// Set by LoadLevel and cleared by Update right after it starts the coroutine, so each request
	/// starts only one load.
	/// </summary>
	bool isLoadingLevel;


	void Start()
	{
		LoadLevelData();
	}


	void Update()
	{
		if (isLoadingLevel)
		{
			// The load begins on the frame after the button press, and the flag is cleared at once
			// so it does not start again every frame.
			StartCoroutine ("LoadScene", levelName);

			isLoadingLevel = false;
		}
	}


	void LoadLevelData()
	{
		// Missing keys are created as 0, which means locked. Existing values, including unlocks
		// written by GameController, are left alone.
		if (!PlayerPrefs.HasKey ("Level3Unlocked"))
		{
			PlayerPrefs.SetInt ("Level3Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("Level4Unlocked"))
		{
			PlayerPrefs.SetInt ("Level4Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("Level5Unlocked"))
		{
			PlayerPrefs.SetInt ("Level5Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("Level6Unlocked"))
		{
			PlayerPrefs.SetInt ("Level6Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("Level7Unlocked"))
		{
			PlayerPrefs.SetInt ("Level7Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("CityLevel2Unlocked"))
		{
			PlayerPrefs.SetInt ("CityLevel2Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("CityLevel3Unlocked"))
		{
			PlayerPrefs.SetInt ("CityLevel3Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("CityLevel4Unlocked"))
		{
			PlayerPrefs.SetInt ("CityLevel4Unlocked", 0);
		}

		if (!PlayerPrefs.HasKey ("CityLevel5Unlocked"))
		{
			PlayerPrefs.SetInt ("CityLevel5Unlocked", 0);
		}

		// Only levels 3 to 7 and city levels 2 to 5 have lock overlays here. A value of 1 hides
		// the lock and any other value shows it.
		if (PlayerPrefs.GetInt ("Level3Unlocked") == 1)
		{
			lockButtons [0].SetActive (false);
		}
		else
		{
			lockButtons [0].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("Level4Unlocked") == 1)
		{
			lockButtons [1].SetActive (false);
		}
		else
		{
			lockButtons [1].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("Level5Unlocked") == 1)
		{
			lockButtons [2].SetActive (false);
		}
		else
		{
			lockButtons [2].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("Level6Unlocked") == 1)
		{
			lockButtons [3].SetActive (false);
		}
		else
		{
			lockButtons [3].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("Level7Unlocked") == 1)
		{
			lockButtons [4].SetActive (false);
		}
		else
		{
			lockButtons [4].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("CityLevel2Unlocked") == 1)
		{
			lockButtonsWithinCity [0].SetActive (false);
		}
		else
		{
			lockButtonsWithinCity [0].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("CityLevel3Unlocked") == 1)
		{
			lockButtonsWithinCity [1].SetActive (false);
		}
		else
		{
			lockButtonsWithinCity [1].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("CityLevel4Unlocked") == 1)
		{
			lockButtonsWithinCity [2].SetActive (false);
		}
		else
		{
			lockButtonsWithinCity [2].SetActive (true);
		}

		if (PlayerPrefs.GetInt ("CityLevel5Unlocked") == 1)
		{
			lockButtonsWithinCity [3].SetActive (false);
		}
		else
		{
			lockButtonsWithinCity [3].SetActive (true);
		}
	}


	/// <summary>
	/// Returns from whichever level list is open to the mode panel and hides the back button. If
	/// neither list is active, only the click sound plays.
	/// </summary>
	public void BackButton()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			uiManager.audioSourceForSound.Play ();
		}

		if (uiManager.lvlSelectionPanelCityToCity.activeInHierarchy)
		{	
			uiManager.modesPanel.SetActive (true);

			uiManager.lvlSelectionPanelCityToCity.SetActive (false);

			uiManager.backButton.SetActive (false);
		}
		else if (uiManager.lvlSelectionPanelWithinCity.activeInHierarchy)
		{	
			uiManager.modesPanel.SetActive (true);

			uiManager.lvlSelectionPanelWithinCity.SetActive (false);

			uiManager.backButton.SetActive (false);
		}
	}


	/// <summary>
	/// True opens the city-to-city list and false opens the within-city list. Either way, the back
	/// button is shown.
	/// </summary>
	public void SelectMode(bool cityToCity)
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			uiManager.audioSourceForSound.Play ();
		}

		if (cityToCity)
		{	
			uiManager.modesPanel.SetActive (false);

			uiManager.lvlSelectionPanelCityToCity.SetActive (true);
		}
		else
		{	
			uiManager.modesPanel.SetActive (false);

			uiManager.lvlSelectionPanelWithinCity.SetActive (true);
		}

		uiManager.backButton.SetActive (true);
	}


	/// <summary>
	/// Does not load anything itself. The name is stored for Update to pass on, and SceneManager
	/// can only load it if the scene is in the build settings.
	/// </summary>
	public void LoadLevel(string lvlName)
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			uiManager.audioSourceForSound.Play ();
		}

		levelName = lvlName;

		uiManager.modeSelectionPanel.SetActive (false);

		uiManager.loadingPanel.SetActive (true);

		isLoadingLevel = true;
	}

	IEnumerator LoadScene(string lvlName)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);

		while (!async.isDone)
		{
			// Unity reports load progress only up to 0.9 until the scene activates, so dividing by
			// 0.9 maps it onto the 0 to 1 fill. For example, 0.45 becomes 0.5, and the clamp holds
			// the bar at 1.
			float progress = Mathf.Clamp01(async.progress / 0.9f);

			uiManager.loadingBar.fillAmount = progress;

			yield return null;
		}
	}
}
