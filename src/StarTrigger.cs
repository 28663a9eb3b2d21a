/*
 * Finds its LevelHandler at start through an object named "LevelManager" when none was assigned.
 */
using UnityEngine;

public class StarTrigger : MonoBehaviour 
{
	public LevelHandler theLevelManager;

	void Start()
    {
		if (theLevelManager == null)
        {
			GameObject lm = GameObject.Find("LevelManager");

			if (lm != null)
            {
				theLevelManager = lm.GetComponent<LevelHandler>();
			}
		}
	}

	public void OnTriggerEnter(Collider other)
    {
	}
}
