/*
 * Event carrying the parking spot entered and whether the car faced the required direction.
 */
using UnityEngine;
using WelbeVel.Events;

public class EnteredParkingSpotEvent : GameEvent
{
    public ParkingSpotTrigger MyTrigger;
    public bool CarIsInRightDirection;

    public EnteredParkingSpotEvent(ParkingSpotTrigger _trigger, bool _carIsInRightDirection)
	{
        MyTrigger = _trigger;
        CarIsInRightDirection = _carIsInRightDirection;
	}
}
