/*
 * Each frame that BusManager.isParked is true, the passenger faces the target and sets BusArrived.
 * It then moves toward the target at speed units per second, and MoveTowards stops exactly on the
 * target without overshooting it.
 */
using UnityEngine;

public class PickPassengers : MonoBehaviour
{
	public Transform target;
	public Animator anim;
	public float speed;

	void Start()
	{
		anim = GetComponent<Animator> ();
	}


	void Update()
	{
		if (BusManager.isParked)
		{
			transform.LookAt (target.position);

			anim.SetBool ("BusArrived", true);

			transform.position = Vector3.MoveTowards (gameObject.transform.position, target.position, speed * Time.deltaTime);
		}
	}
}
