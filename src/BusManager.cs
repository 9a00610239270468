/*
 * Runs one bus level. Update counts down a time limit and queues a fail panel when it runs out.
 * FixedUpdate casts a ray behind the bus to judge whether it is parked in a right or wrong bay.
 * Trigger contact with a stop, while slow and correctly parked, freezes the bus, switches to the
 * stop camera and sets shared arrival flags; a delayed FadeOut then gives back control. Static
 * fields share this state with other scripts, including DropPassengers.isArrived, and Start must
 * find the car controller, the UI manager and cameras tagged MainCamera and BusCam before any of
 * this runs.
 */
using UnityEngine;

public class BusManager: MonoBehaviour 
{
    public RCC_CarControllerV3 busManager;
	public GameObject ray;
    public GameObject mainCam;
    public GameObject busCam;
    public CityUIManager uiManager;
    /// <summary>
    /// Seconds left in the level; it is never reset here, so its starting value comes from the
    /// Inspector.
    /// </summary>
    public float timer;
    private float timerMin;
    private float timerSec;
    /// <summary>
    /// Static fields outlive a scene reload, so LoadData clears the flags and the stop count at
    /// each level start.
    /// </summary>
    public static string busStopName;
    public static bool isParked;
    public static bool okParked;
    public static bool isFinished; 
    public static int busStopCount;    

    //Load Datas
    private void LoadData()
    {
        // Later checks override earlier ones, so if several prefs are 1 the order is Buttons, then
        // Tilt, then SteeringWheel; if none is 1 the settings stay as they were.
        if (PlayerPrefs.GetInt("SteeringWheel") == 1)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
        }
        if (PlayerPrefs.GetInt("Tilt") == 1)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            RCC_Settings.Instance.useAccelerometerForSteering = true;
        }
        if (PlayerPrefs.GetInt("Buttons") == 1)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
        }
        isParked = false;
        okParked = false;
        isFinished = false;
        busStopCount = 0;
    }

    //Initilaze Variables
    private void Start()
    {
        //Get Simulator Behavior
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;

        //Get Tour Bus
        busManager = GameObject.FindObjectOfType<RCC_CarControllerV3>();

        //Get UI Man
        uiManager = GameObject.FindObjectOfType<CityUIManager>();

        //Load Datas
        LoadData();

        //Get Main Cam
        mainCam = GameObject.FindWithTag("MainCamera");

        //Get Bus Cam
        busCam = GameObject.FindWithTag("BusCam");

        //Switch To Main Cam
        SwitchCamFromStopToBus();        
    }

    //Calculate Timer
    private void Update()
    {
        // The countdown pauses while passengers are being dropped and stops after the finish.
        if(DropPassengers.isArrived == false && timer >= 0 && isFinished == false)
        {
            timerMin = Mathf.Floor(timer / 60);
            // Example: timer 125.7 gives 2 minutes and RoundToInt(5.7) = 6 seconds, shown as "02"
            // and "06".
            timerSec = Mathf.RoundToInt(timer % 60);
            if(timerMin < 10)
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
            timer -= Time.deltaTime;
            // Rounding can yield 60, for example timer 119.6 gives 1 minute and 60 seconds, so the
            // text already set to "60" is replaced with "59".
            if(timerSec == 60)
            {
                uiManager.timerSecText.text = "59";
            }
            // Because seconds are rounded, this is reached once timer falls below 0.5.
            if(timerMin == 0 && timerSec == 0)
            {
                this.Invoke("FadeIn", 1f);
                this.Invoke("ShowLevelFailPanel", 3f);
                // Below zero the countdown stops, so the fade and fail panel are queued only once.
                timer = -1;
            }
        }
    }

    //Check Parking
    private void FixedUpdate()
    {
        RaycastHit hit;
        // The forward direction is negated, so the 7-unit ray points backward from the ray object;
        // a hit without either tag leaves okParked unchanged.
        Vector3 drawRay = this.transform.TransformDirection(Vector3.forward) * 7f;
        Debug.DrawRay(this.ray.transform.position, -drawRay, Color.green);
        if (Physics.Raycast(this.ray.transform.position, -drawRay, out hit, 7f))
        {            
            if (hit.collider.tag.Equals("RightParking"))
            {
                okParked = true;
                print("OK Parked");
            }
            else if (hit.collider.tag.Equals("WrongParking"))
            {
                okParked = false;
                print("Not Parked");
            }
        }
    }

    //Park Triggers
    private void OnTriggerStay(Collider col)
    {
        //Show Passenger Stop
        if(col.gameObject.tag.Equals("PassengerStop") && busManager.speed <= 2 && okParked == true)
        {
			// OnTriggerStay runs on every physics step while overlapping; hiding the stop object
			// at the end makes this block run once per stop, so busStopCount counts each stop
			// once.
			uiManager.allAudioSources.SetActive (false);
			uiManager.wrongParking.SetActive (false);
            busStopCount += 1;
            busManager.speed = 0;
            busManager.canControl = false;
            busManager.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            SwitchCamFromBusToStop();
            isParked = true;
            DropPassengers.isArrived = true;
            // FadeIn starts at 2.5 s and FadeOut at 8 s; FadeOut is what unfreezes the bus and
            // restores the bus camera.
            this.Invoke("FadeIn", 2.5f);
            busStopName = col.gameObject.name;
            this.Invoke("FadeOut", 8f);
            col.gameObject.SetActive(false);
        }        

        //Wrong Parking
        if (col.gameObject.tag.Equals("PassengerStop") && busManager.speed <= 2 && okParked == false)
        {
            // This repeats each physics step while the bus sits slow in a wrong bay.
            print("WrongParking"); 
            uiManager.wrongParking.SetActive(true);
        }

        //Level Complete
        if (col.gameObject.tag.Equals("Finish") && busManager.speed <= 2)
        {
            // Disabling the finish BoxCollider below keeps this block and its FadeIn from
            // repeating.
            print("Finished");
            busManager.speed = 0;
            busManager.canControl = false;
            isFinished = true;
			// Only levels 1 to 4 unlock a next level; any other scene name unlocks nothing.
			if (Application.loadedLevelName == "CityLevel1") 
			{
				PlayerPrefs.SetInt ("CityLevel2Unlocked", 1);
			} 
			if (Application.loadedLevelName == "CityLevel2") 
			{
				PlayerPrefs.SetInt ("CityLevel3Unlocked", 1);
			}
			if (Application.loadedLevelName == "CityLevel3") 
			{
				PlayerPrefs.SetInt ("CityLevel4Unlocked", 1);
			}
			if (Application.loadedLevelName == "CityLevel4") 
			{
				PlayerPrefs.SetInt ("CityLevel5Unlocked", 1);
			}
            this.Invoke("FadeIn", 5f);
            col.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    //Hide Wrong Park Panel
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag.Equals("PassengerStop"))
        {            
            uiManager.wrongParking.SetActive(false);
        }        
    }

    //Show Level FailPanel
    private void ShowLevelFailPanel()
    {        
        uiManager.OnLevelFail();
    }

    //Switch Camera
    private void SwitchCamFromBusToStop()
    {
        mainCam.SetActive(false);
        busCam.SetActive(true);
    }

    //Switch Camera
    private void SwitchCamFromStopToBus()
    {
        mainCam.SetActive(true);
        busCam.SetActive(false);
    }

    //Fade In
    private void FadeIn()
    {
        uiManager.fadeInScreen.GetComponent<Animation>().Play();
    }

    //Fade Out
    private void FadeOut()
    {
        // Undoes the FreezeAll set on arrival at a stop.
        busManager.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // Audio comes back only if the Sound pref is 1.
        uiManager.allAudioSources.SetActive(PlayerPrefs.GetInt("Sound") == 1);
        // Resetting the alpha hides the fade screen left by the FadeIn animation.
        uiManager.fadeInScreen.GetComponent<CanvasGroup>().alpha = 0;
        busManager.canControl = true;
        SwitchCamFromStopToBus();
    }
}
