// Stand-ins for the outside assets the game uses, which are not here: the car-physics asset
// (RCC_*), the path asset (SWS), the tweening library (DG.Tweening) and the ad service
// (AdsManager). None of them is the real asset.
using UnityEngine;

/// <summary>The bus: its speed, whether the player controls it, its engine and its gear.</summary>
public class RCC_CarControllerV3 : MonoBehaviour
{
	public float speed;
	public bool canControl = true;
	public bool engineRunning = true;
	public bool reverse;

	public void StartEngineBus ()
	{
		engineRunning = true;
	}

	public void StopEngineBus ()
	{
		engineRunning = false;
	}

	/// <summary>Stops the bus and sets it upright.</summary>
	public void ResetCar ()
	{
		speed = 0;
		transform.forward = new Vector3 (transform.forward.x, 0, transform.forward.z);
	}
}

public class RCC_Settings
{
	public static readonly RCC_Settings Instance = new RCC_Settings ();

	public enum BehaviorType
	{
		Simulator
	}

	public BehaviorType behaviorType;
	public bool useSteeringWheelForSteering;
	public bool useAccelerometerForSteering;
}

public class RCC_UIDashboardButton : MonoBehaviour
{
	/// <summary>Gear 0 puts the scene's bus in drive, 1 in reverse.</summary>
	public void ChangeGear (int gear)
	{
		FindObjectOfType<RCC_CarControllerV3> ().reverse = gear == 1;
	}
}

/// <summary>Ads: an interstitial only writes a line to the console.</summary>
public class AdsManager : MonoBehaviour
{
	public void ShowInterstitialAd ()
	{
		Debug.Log ("Interstitial ad");
	}
}

namespace SWS
{
	/// <summary>A path mover that the scripts only enable and disable.</summary>
	public class splineMove : MonoBehaviour
	{
	}
}

namespace DG.Tweening
{
	/// <summary>Holds the namespace that MoveToBus names; nothing of the library is used.</summary>
	class Placeholder
	{
	}
}
