/*
 * Runs the passenger route of a level. It points a navigation arrow at the current stop. When the
 * bus is parked at a stop, it adds that stop's passengers and cash to the shared totals, opens the
 * next stop or the finish, and plays the drop-off sequence. Progress is read from static
 * BusManager fields. The static totals here are also written by CrashManager and read by
 * CityUIManager. Each stop is handled by three timed coroutines started together, and
 * DropPassengersAtStop re-arms the handler when it ends. Once BusManager reports the finish, the
 * finish passengers appear and the complete screen follows.
 */
using UnityEngine;
using System.Collections;

public class DropPassengers : MonoBehaviour {

	public CityUIManager uiManager;
	/// <summary>
	/// These arrays are indexed by stop: entry n of passengers, busStopTargets and busStations
	/// belong to the same stop. The case for stop N in Update uses entry N-1 and opens entry N.
	/// </summary>
	public GameObject[] busStations;
	public GameObject[] busStops;
	public PassengerDetails[] passengers;
	public GameObject[] busStopTargets;
	public GameObject finishStop;
	public GameObject finishRoute;
	public GameObject[] finishPassengers;
	public GameObject navArrow;

	/// <summary>
	/// Number of stops before the finish. When BusManager.busStopCount equals it, the arrow and the
	/// stop handler switch to finishStop and finishRoute.
	/// </summary>
	public int busStopsInLevel;
	public float speed;

	/// <summary>
	/// These are static, so they outlive a scene reload; Start resets each of them.
	/// </summary>
	public static bool isArrived, scoreBool;
	public static int totalPassengers;
	public static int cashRecived;

	bool firstStop;
	bool levelFinished;

	void Start () 
	{
		uiManager = FindObjectOfType<CityUIManager> ();

		// The loop runs over busStops but reads passengers, so passengers needs at least as many
		// entries as busStops. It hides every front- and back-door passenger until that stop's
		// drop-off.
		for (int i = 0; i < busStops.Length; i++) 
		{
			for (int j = 0; j < passengers[i].frontDoorPassengers.Length; j++) 
			{
				passengers[i].frontDoorPassengers [j].gameObject.SetActive (false);
			}

			for (int k = 0; k < passengers[i].backDoorPassengers.Length; k++) 
			{
				passengers[i].backDoorPassengers [k].gameObject.SetActive (false);
			}
		}

		// Every level starts at 7 passengers and 150 cash, shown on the HUD at once.
		totalPassengers = 7;
		uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();
		cashRecived = 150;
		uiManager.cashText.text = cashRecived.ToString ();

		isArrived = false;
		scoreBool = true;

		firstStop = true;

	}

	void Update () 
	{
		// Points the arrow at busStops[busStopCount] whenever the count is a valid index. A count
		// outside the array skips this.
		for (int i = 0; i < busStops.Length; i++) 
		{
			if (BusManager.busStopCount == i) 
			{
				NavigationArrow (busStops [BusManager.busStopCount].gameObject);
			}
		}

		// Runs after the loop, so the finish wins when busStops is longer than busStopsInLevel.
		// For example, with 3 stops in the level and 5 in the array, a count of 3 aims at
		// busStops[3] and then at finishStop.
		if (BusManager.busStopCount == busStopsInLevel) 
		{
			NavigationArrow (finishStop);
		}
			
		// Both flags must be set. scoreBool makes this block run on the first frame of a stop only,
		// so the coroutines below start once; DropPassengersAtStop sets it again at the end.
		if (BusManager.isParked == true ) 
		{
			if (isArrived && scoreBool) 
			{
				// Only stops named BusStop1 to BusStop7 have cases. Any other name adds nothing
				// and leaves scoreBool true.
				switch (BusManager.busStopName) {
				case "BusStop1":
					for (int i = 0; i < passengers [0].busStopPassengers.Length; i++) {
						// Enables PickPassengers on the passengers waiting at this stop.
						passengers [0].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						// For example, starting from 7 passengers and 150 cash, a stop giving 3
						// passengers and 40 cash makes the HUD show 10 and 190.
						totalPassengers = totalPassengers + passengers [0].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [0].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						// While stops remain, this opens the next station and its route; at the
						// last counted stop it opens the finish instead. The branch taken depends
						// on the count BusManager holds at this moment.
						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [1].gameObject.SetActive (true);
							passengers [1].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [0].route.SetActive (false);
					// The three coroutines overlap. Waiting passengers are hidden at 4 seconds,
					// the drop-off shows one passenger per second, and bus passengers are hidden
					// at 6 seconds.
					StartCoroutine ("DisableBusPassengers", 0);
					StartCoroutine ("DisableStopPassengers", 0);
					StartCoroutine ("DropPassengersAtStop", 0);

					break;
				case "BusStop2":
					for (int i = 0; i < passengers [1].busStopPassengers.Length; i++) {
						passengers [1].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [1].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [1].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [2].gameObject.SetActive (true);
							passengers [2].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [1].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 1);
					StartCoroutine ("DisableStopPassengers", 1);
					StartCoroutine ("DropPassengersAtStop", 1);

					break;
				case "BusStop3":
					for (int i = 0; i < passengers [2].busStopPassengers.Length; i++) {
						passengers [2].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [2].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [2].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [3].gameObject.SetActive (true);
							passengers [3].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [2].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 2);
					StartCoroutine ("DisableStopPassengers", 2);
					StartCoroutine ("DropPassengersAtStop", 2);
					break;
				case "BusStop4":
					for (int i = 0; i < passengers [3].busStopPassengers.Length; i++) {
						passengers [3].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [3].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [3].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [4].gameObject.SetActive (true);
							passengers [4].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [3].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 3);
					StartCoroutine ("DisableStopPassengers", 3);
					StartCoroutine ("DropPassengersAtStop", 3);
					break;
				case "BusStop5":
					for (int i = 0; i < passengers [4].busStopPassengers.Length; i++) {
						passengers [4].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [4].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [4].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [5].gameObject.SetActive (true);
							passengers [5].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [4].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 4);
					StartCoroutine ("DisableStopPassengers", 4);
					StartCoroutine ("DropPassengersAtStop", 4);
					break;
				case "BusStop6":
					for (int i = 0; i < passengers [5].busStopPassengers.Length; i++) {
						passengers [5].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [5].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [5].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [6].gameObject.SetActive (true);
							passengers [6].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [5].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 5);
					StartCoroutine ("DisableStopPassengers", 5);
					StartCoroutine ("DropPassengersAtStop", 5);
					break;
				case "BusStop7":
					for (int i = 0; i < passengers [6].busStopPassengers.Length; i++) {
						passengers [6].busStopPassengers [i].gameObject.GetComponent<PickPassengers> ().enabled = true;
					}

					if (scoreBool) {
						totalPassengers = totalPassengers + passengers [6].noOfPassengerAtStop;
						uiManager.noOfPassengerPickedText.text = totalPassengers.ToString ();

						cashRecived = cashRecived + passengers [6].cashMoney;
						uiManager.cashText.text = cashRecived.ToString ();

						if (BusManager.busStopCount < busStopsInLevel) {
							busStations [7].gameObject.SetActive (true);
							passengers [7].route.SetActive (true);
						} else if (BusManager.busStopCount == busStopsInLevel) {
							finishStop.SetActive (true);
							finishRoute.SetActive (true);
						}
						scoreBool = false;
					}

					passengers [6].route.SetActive (false);

					StartCoroutine ("DisableBusPassengers", 6);
					StartCoroutine ("DisableStopPassengers", 6);
					StartCoroutine ("DropPassengersAtStop", 6);
					break;
				}
			}
		}

		// levelFinished makes Finish start only one time; BusManager.isFinished stays set so the
		// countdown holds. The complete screen appears 7 seconds later.
		if (BusManager.isFinished && !levelFinished) 
		{
			StartCoroutine ("Finish");
			levelFinished = true;
			Invoke ("LevelComplete", 7f);
		}
			
	}

	void LevelComplete()
	{
		// Called through Invoke 7 seconds after the finish. CityUIManager then copies the final
		// cash and passenger totals.
		uiManager.OnLevelComplete ();
	}


	void NavigationArrow(GameObject target)
	{
		// Rotates the arrow to face the target's position. It can tilt up or down when the two
		// heights differ.
		navArrow.transform.LookAt (target.transform.position);
	}

	IEnumerator DropPassengersAtStop(int index)
	{
		// Shows one front-door passenger per second, then the back-door ones. With 3 front and 2
		// back passengers, the last appears at 4 seconds and the coroutine ends at 5.
		for (int i = 0; i < passengers[index].frontDoorPassengers.Length; i++) 
		{
			passengers[index].frontDoorPassengers[i].gameObject.SetActive(true);
			passengers [index].frontDoorPassengers [i].gameObject.transform.LookAt (busStopTargets [index].gameObject.transform.position);
			passengers[index].frontDoorPassengers[i].GetComponent<Animator>().SetBool("BusArrived", true);


			// Moves the passenger once, by at most speed times this frame's delta, toward the stop
			// target.
			passengers [index].frontDoorPassengers [i].gameObject.transform.position = Vector3.MoveTowards (passengers [index].frontDoorPassengers [i].gameObject.transform.position, busStopTargets [index].gameObject.transform.position, speed * Time.deltaTime);
			yield return new WaitForSeconds (1f);
		}


		for (int i = 0; i < passengers[index].backDoorPassengers.Length;i++) 
		{
			passengers[index].backDoorPassengers[i].gameObject.SetActive(true);
			passengers [index].backDoorPassengers [i].gameObject.transform.LookAt (busStopTargets [index].gameObject.transform.position);
			passengers[index].backDoorPassengers[i].GetComponent<Animator>().SetBool("BusArrived", true);

			passengers [index].backDoorPassengers [i].gameObject.transform.position = Vector3.MoveTowards (passengers [index].backDoorPassengers [i].gameObject.transform.position, busStopTargets [index].gameObject.transform.position, speed * Time.deltaTime);
			yield return new WaitForSeconds (1f);

		}

		// Clearing isArrived lets BusManager's countdown run again. scoreBool is re-armed for the
		// next stop.
		scoreBool = true;
		isArrived = false;
	}

	IEnumerator DisableStopPassengers(int index)
	{
		// Waits 4 seconds before hiding the passengers who stood at the stop.
		yield return new WaitForSeconds (4f);
		for (int i = 0; i < passengers [index].busStopPassengers.Length; i++) 
		{
			passengers [index].busStopPassengers [i].gameObject.SetActive (false);
		}
	}

	IEnumerator DisableBusPassengers(int index)
	{
		// Runs only once, after 6 seconds. Passengers that DropPassengersAtStop shows after that
		// mark are not hidden here.
		yield return new WaitForSeconds (6f);
		for (int i = 0; i < passengers[index].frontDoorPassengers.Length; i++) 
		{
			passengers[index].frontDoorPassengers[i].gameObject.SetActive (false);
		}

		for (int i = 0; i < passengers[index].backDoorPassengers.Length; i++) 
		{
			passengers[index].backDoorPassengers[i].gameObject.SetActive (false);
		}
	}

	IEnumerator Finish()
	{
		// Shows the finish passengers one per second and sets their BusArrived flag.
		for (int i = 0; i < finishPassengers.Length; i++) 
		{
			finishPassengers[i].gameObject.SetActive (true);
			finishPassengers[i].GetComponent<Animator> ().SetBool ("BusArrived", true);
			yield return new WaitForSeconds (1f);
		}
	}
		
}
