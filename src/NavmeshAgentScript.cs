/*
 * While GameController.isParked is true, the agent is sent toward the target's current position
 * every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavmeshAgentScript : MonoBehaviour
{
	public NavMeshAgent agent;
	public Transform target;

	void Start()
	{
		
	}


	void Update()
	{
		NavMeshMove ();
	}


	void NavMeshMove()
	{
		if(GameController.isParked)
		{
			agent.SetDestination (target.position);
		}
	}
}
