/*
 * Walks a waiting passenger to the bus once GameController reports it parked. Start turns off the
 * splineMove component and sets the Animator to state 0. On the first frame that isParked is true,
 * Update enables splineMove, sets state 1 and renders through the camera tagged BusCam instead of
 * the main camera. SwitchCamAndControls gives input back to the car controller that GameController
 * locked when parking.
 */
using UnityEngine;
using SWS;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MoveToBus : MonoBehaviour
{
	public Transform targetPoint;
	public GameObject arrow;
	public Animator anim;
	public float speed;
	RCC_CarControllerV3 carManager;
	GameObject fadeInScreen;
	bool isBoarding;


	void Start()
	{
		anim = GetComponent<Animator> ();

		GetComponent<splineMove> ().enabled = false;

		fadeInScreen = GameObject.Find ("FadeInPassengers");

		carManager = FindObjectOfType<RCC_CarControllerV3>();

		anim.SetInteger ("CurrentState", 0);
	}


	void Update()
	{
		// isBoarding makes this run once, even if isParked stays true.
		if(GameController.isParked && !isBoarding)
		{
			GetComponent<splineMove> ().enabled = true;

			anim.SetInteger ("CurrentState", 1);

			isBoarding = true;

			// Both lookups need an active object with that tag and a Camera component.
			GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ().enabled = false;

			GameObject.FindGameObjectWithTag ("BusCam").GetComponent<Camera> ().enabled = true;
		}
	}


	void SwitchCamAndControls()
	{
		carManager.canControl = true;
	}
}
