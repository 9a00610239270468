/*
 * Counts the bus's crashes into scenery and charges for them. Each counted trigger hit lowers a
 * shared crash counter and updates the mood face. While cash is above zero, it also takes 10 cash
 * and a slice of the mood bar.
 */
using UnityEngine;

public class CrashManager : MonoBehaviour {


	public CityUIManager uiManager;
	public static int crashes;
	bool isCrashed;


	void Start () 
	{
		uiManager = FindObjectOfType<CityUIManager> ();

		crashes = 20;
		isCrashed = false;
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		// Stop, parking, finish and sensor colliders are ignored. Any other hit counts once, and
		// isCrashed then blocks further counts for one second until CrashFalse clears it.
		if(col.gameObject.tag.CompareTo("PassengerStop")==0 || col.gameObject.tag.CompareTo("WrongParking")==0 || col.gameObject.tag.CompareTo("RightParking")==0 ||col.gameObject.name.CompareTo("Player Sensor")==0
			|| col.gameObject.tag.CompareTo("Finish")==0)
		{
			
		}
		else
		{
			if (isCrashed == false) {
				
				print(col.gameObject.name);
				crashes -= 1;
				if (DropPassengers.cashRecived > 0) {
					DropPassengers.cashRecived -= 10;
					uiManager.cashMinusAnim.Play ("CashMinusAnim");
					uiManager.cashText.text = DropPassengers.cashRecived.ToString ();
					uiManager.moodBar.fillAmount -= 0.05f;
				}
				// Counting down from 20, 19 to 10 shows happy, 9 to 5 shows fear, and below 5
				// shows angry. The 11th crash leaves 9, which shows fear.
				if(crashes<20 && crashes>=10)
				{
					uiManager.moodIamge.sprite = uiManager.happyMood;
				}
				if(crashes<10 && crashes>=5)
				{
					uiManager.moodIamge.sprite = uiManager.fearMood;
				}
				if(crashes<5)
				{
					uiManager.moodIamge.sprite = uiManager.angryMood;
				}

				print ("Crashed=" + crashes); 
				isCrashed = true;
				Invoke("CrashFalse", 1f);
					
			}
					
		}


	}

	void CrashFalse()
	{
		isCrashed = false;
	}

}
