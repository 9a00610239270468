/*
 * Runs one level's countdown timer and decides how the level ends for the bus. Start copies the
 * steering choice saved in PlayerPrefs into RCC_Settings and clears the four static flags. Update
 * counts the timer down and writes it into the GUIManager texts. When the timer reaches zero, it
 * schedules a fade and the fail panel. Trigger callbacks on this object end the run once the car
 * is nearly stopped inside a bus stop or finish trigger, and they set the static flags that
 * passenger scripts poll. Timed Invoke calls then fade the screen, open a panel and, on finishing,
 * unlock the next level's PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SWS;

public class GameController : MonoBehaviour
{
	public RCC_CarControllerV3 carManager;
	public GUIManager uiManager;
	/// <summary>
	/// Static so scripts holding no reference, such as MoveToBus and NavmeshAgentScript, can poll
	/// it. It is set while the bus stands in a BusStop trigger and cleared on exit or at Start.
	/// </summary>
	public static bool isParked;
	public static bool isFinished;
	public static bool isGameOver;
	public static bool isPaused;
	public GameObject[] finishPassengers;
	/// <summary>
	/// Seconds left, taken from the inspector. Update subtracts Time.deltaTime from it every
	/// unpaused frame.
	/// </summary>
	public float timer;
	float timerMin;
	float timerSec;

	void Start()
	{
		RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;

		carManager = FindObjectOfType<RCC_CarControllerV3>();

		uiManager = FindObjectOfType<GUIManager>();

		// The three keys are checked in order, so if more than one is 1 the last wins: Buttons
		// over Tilt over SteeringWheel. If none is 1, RCC_Settings keeps its previous values.
		if(PlayerPrefs.GetInt("SteeringWheel") == 1)
		{
			RCC_Settings.Instance.useSteeringWheelForSteering = true;

			RCC_Settings.Instance.useAccelerometerForSteering = false;
		}

		if(PlayerPrefs.GetInt("Tilt") == 1)
		{
			RCC_Settings.Instance.useSteeringWheelForSteering = false;

			RCC_Settings.Instance.useAccelerometerForSteering = true;
		}

		if(PlayerPrefs.GetInt("Buttons") == 1)
		{
			RCC_Settings.Instance.useSteeringWheelForSteering = false;

			RCC_Settings.Instance.useAccelerometerForSteering = false;
		}

		// Static fields survive scene loads, so each level start resets them here.
		isParked = false;

		isFinished = false;

		isGameOver = false;

		isPaused = false;
	}


	void Update()
	{
		if (!isGameOver && !isPaused)
		{
			// Example: a timer of 125.3 gives minutes Floor(2.09)=2 and seconds Round(5.3)=5,
			// shown as "02" and "05".
			timerMin = Mathf.Floor(timer / 60);

			// Rounding can give 60 for a timer like 59.6; the check below then shows "59".
			timerSec = Mathf.RoundToInt(timer % 60);

			if (timerMin < 10)
			{
				uiManager.timerMinText.text = "0" + timerMin.ToString("f0");
			}
			else
			{
				uiManager.timerMinText.text = timerMin.ToString("f0");
			}

			if (timerSec < 10)
			{
				uiManager.timerSecText.text = "0" + timerSec.ToString("f0");
			}
			else
			{
				uiManager.timerSecText.text = timerSec.ToString("f0");
			}

			if (timerSec == 60)
			{
				uiManager.timerSecText.text = "59";
			}

			// The decrement comes after the texts are written, so the display shows the value from
			// the start of this frame.
			timer = timer - Time.deltaTime;

			// Both parts are zero once the timer, before this frame's decrement, is under 0.5
			// seconds. Setting isGameOver stops Update's branch, so the two Invokes are scheduled
			// only once.
			if (timerMin == 0 && timerSec == 0)
			{
				Invoke ("ShowFadeIn", 1f);

				Invoke ("ShowLevelFailPanel", 3f);

				isGameOver = true;
			}
		}
	}


	/// <summary>
	/// This runs every physics step while a collider overlaps, so the speed test keeps being
	/// retried until the bus slows to 2 or below. Disabling the trigger's BoxCollider afterwards
	/// stops the branch from running again and rescheduling the Invokes.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag.Equals("BusStop") && carManager.speed <= 2)
		{
			carManager.speed = 0;

			// Input stays off until something sets canControl back to true, as
			// MoveToBus.SwitchCamAndControls does.
			carManager.canControl = false;

			// For a bus stop, the fade starts after 5 seconds and the level selection panel opens
			// after 7.
			Invoke ("ShowFadeIn", 5f);

			Invoke ("ShowLevelSelectionPanel", 7f);

			// MoveToBus and NavmeshAgentScript react to this flag by moving passengers toward the
			// bus.
			isParked = true;

			col.gameObject.GetComponent<BoxCollider>().enabled = false;
		}

		if (col.gameObject.tag.Equals("FinishPoint") && carManager.speed <= 2)
		{
			print ("Finished");

			carManager.speed = 0;

			carManager.canControl = false;

			Invoke ("ShowFadeIn", 5f);

			Invoke ("ShowLevelCompletePanel", 6f);

			// The coroutine is started by name, so it must keep the name Finish.
			StartCoroutine ("Finish");

			col.gameObject.GetComponent<BoxCollider>().enabled = false;

			// Ending the game here also freezes the countdown, so the fail path in Update cannot
			// fire afterwards.
			isGameOver = true;

			isFinished = true;
		}
	}


	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag.Equals("BusStop"))
		{
			isParked = false;
		}
	}


	/// <summary>
	/// Shows the finish passengers one per second in array order and sets each Animator's
	/// CurrentState to 1. Every element needs an Animator component, and an empty array does
	/// nothing.
	/// </summary>
	IEnumerator Finish()
	{
		for(int i=0; i<finishPassengers.Length; i++)
		{
			finishPassengers[i].gameObject.SetActive(true);

			finishPassengers[i].GetComponent<Animator>().SetInteger("CurrentState", 1);

			yield return new WaitForSeconds(1f);
		}
	}


	void ShowFadeIn()
	{
		// Besides playing the fade, it makes the modeSelectionPanel CanvasGroup block raycasts.
		uiManager.fadeInScreen.GetComponent<Animation>().Play("FadeInScreen");

		uiManager.modeSelectionPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}


	void ShowLevelSelectionPanel()
	{
		uiManager.OnLevelSelection();
	}


	/// <summary>
	/// After the panel opens, the scene name decides which key to unlock. For example, finishing
	/// "Level4" writes Level5Unlocked=1, which LevelManager reads to hide that level's lock. Any
	/// other scene name unlocks nothing.
	/// </summary>
	void ShowLevelCompletePanel()
	{
		uiManager.OnLevelComplete();

		if(Application.loadedLevelName == "Level2")
		{
			PlayerPrefs.SetInt("Level3Unlocked", 1); 
		}

		if(Application.loadedLevelName == "Level3")
		{
			PlayerPrefs.SetInt("Level4Unlocked", 1); 
		}

		if(Application.loadedLevelName == "Level4")
		{
			PlayerPrefs.SetInt("Level5Unlocked", 1); 
		}

		if(Application.loadedLevelName == "Level5")
		{
			PlayerPrefs.SetInt("Level6Unlocked", 1); 
		}

		if(Application.loadedLevelName == "Level6")
		{
			PlayerPrefs.SetInt("Level7Unlocked", 1); 
		}
	}


	void ShowLevelFailPanel()
	{
		uiManager.OnLevelFail();
	}
}
