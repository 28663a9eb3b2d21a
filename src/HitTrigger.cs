/*
 * Counts Player-tagged colliders inside this trigger and tells its ParkingSpotTrigger, with its
 * hit spot, only when the count rises from zero or falls back to zero.
 */
using UnityEngine;

public class HitTrigger : MonoBehaviour
{
	[SerializeField]
	private ParkingSpotTrigger myParkingSpotTrigger;
	int previousAmountOfTriggersEntered = 0;
	int amountOfTriggersEntered = 0;

	[SerializeField]
	HitSpot myHitSpot = HitSpot.None;

	public enum HitSpot
	{
		None = 0,
		HitSpot1 = 1,
		HitSpot2 = 2,
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		amountOfTriggersEntered ++;

		// The previous count holds the value before this event, so a car with two colliders
		// reports one entry: 0 to 1 calls, 1 to 2 doesn't.
		if (previousAmountOfTriggersEntered <= 0 && amountOfTriggersEntered > 0)
		{
			myParkingSpotTrigger.EnteredTrigger(other, myHitSpot, true);
		}

		previousAmountOfTriggersEntered ++;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag != "Player")
			return;

		amountOfTriggersEntered --;

		if (previousAmountOfTriggersEntered > 0 && amountOfTriggersEntered <= 0)
        {
			myParkingSpotTrigger.EnteredTrigger(other, myHitSpot, false);
		}

		previousAmountOfTriggersEntered --;
	}
}
