/*
 * Merges enter and leave reports from two HitTriggers into one parking state. When both hit spots
 * become occupied it tells LevelHandler the car entered, optionally checking its rotation. When
 * either spot is lost after both were held, it reports leaving.
 */
using UnityEngine;

public class ParkingSpotTrigger : MonoBehaviour 
{
	public Transform theCar;
	public LevelHandler theLevelManager;

	void Start()
	{
		if (theCar != null)
		{
		}

		if (theLevelManager != null)
		{
		}
	}

	bool hitSpot1 = false;
	bool hitSpot2 = false;

    public void EnteredTrigger(Collider enteredCollider, HitTrigger.HitSpot hitSpot, bool entered)
    {
        // The state before this update, so the entered and left calls fire only on transitions.
        bool before = hitSpot1 && hitSpot2;

        switch (hitSpot)
        {
			case HitTrigger.HitSpot.HitSpot1:
				if (hitSpot1 == !entered)
					hitSpot1 = entered;
				break;
			case HitTrigger.HitSpot.HitSpot2:
				if (hitSpot2 == !entered)
					hitSpot2 = entered;
				break;
			// HitSpot.None changes nothing and notifies nobody.
			default:
				return;
		}

        if (theLevelManager != null)
        {
            //get in from outside hitspots
            if (before == false && hitSpot1 && hitSpot2)
            {
                // theCar must be assigned when this check is on; with it off, facingRightDirection
                // keeps its last value, true unless set earlier.
                if (CarShouldBeFacingTheSameDirection)
                {
                    if (UtilityFunctions.RoughlyEqualRotations(theCar.eulerAngles, this.transform.eulerAngles, 75, true, true, true))
                    {
                        facingRightDirection = true;
					}
					else {
                        facingRightDirection = false;
					}
				}

				theLevelManager.EnteredBothHitSpots(this, facingRightDirection);
            }
            //get out from inside hitspots
		    else if (before == true)
            {
                //either hitspots are on false state
                if (hitSpot1 == false || hitSpot2 == false)
                {
					theLevelManager.LeftHitSpots(this);
                }
            }
        }
    }

    public bool CarShouldBeFacingTheSameDirection = false;
	private bool facingRightDirection = true;
}
