/*
 * A serializable data record for a bus stop, holding its passenger counts, route, cash and
 * passenger object groups.
 */
using UnityEngine;
using SWS;

[System.Serializable]
public class PassengerDetails
{
	public int noOfPassengerAtStop;
	public GameObject route;
	public int cashMoney;
	public GameObject[] busStopPassengers;
	public GameObject[] frontDoorPassengers;
	public GameObject[] backDoorPassengers;
}
