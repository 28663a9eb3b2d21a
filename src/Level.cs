/*
 * Holds one level's parts, weather, difficulty and progress, and converts the progress to and from
 * an underscore-separated save string.
 */
using UnityEngine;
using System.Text;

public class Level : MonoBehaviour 
{
	/// <summary>
	/// One stop of the level: its parking spot, the box where passengers stand, their count and a
	/// time value.
	/// </summary>
	[System.Serializable]
	public class LevelPart
    {
		public ParkingSpotTrigger TheParkingSpot;
		public BoxCollider PlaceForPassengersToStandIn;
		public int PassengersAtParkingSpot;
		public float TimeForThisLevelPart = 0;
	}

	[SerializeField]
	private LevelPart [] theLevelParts;
	public LevelPart[] TheLevelParts {
		get {
			return theLevelParts;
		}
	}

	/// <summary>
	/// An out-of-range index returns null instead of throwing.
	/// </summary>
	public LevelPart GetLevelPart(int index)
	{
		if (index >= 0 && index < TheLevelParts.Length)
		{
			return TheLevelParts[index];
		}

		return null;
	}

	public enum Weather
    {
		None = 0,
		Snow = 1,
		Rain = 2,
		Wind = 3,
	}

	public Weather LevelWeather = Weather.None;

	public GameObject [] Stars;

	public Difficulty MyDifficulty;

	public bool Unlocked = false;
	public bool Completed = false;
	public int Score = 0;

	/// <summary>
	/// The format is unlocked_completed_score with flags as 0 or 1; for example Unlocked true,
	/// Completed false and Score 250 give "1_0_250".
	/// </summary>
	public string GetSaveData()
    {
		StringBuilder builder = new StringBuilder();

		int unlocked = Unlocked ? 1 : 0;
		builder.Append(unlocked.ToString());
		builder.Append("_");

		int completed = Completed ? 1 : 0;
		builder.Append(completed.ToString());
		builder.Append("_");

		builder.Append(Score.ToString());

		return builder.ToString();
	}

	/// <summary>
	/// A string that doesn't split into exactly three parts leaves every field untouched. A flag
	/// becomes true for any nonzero integer and false when unparsable, and an unparsable score
	/// becomes 0, so "1_x_abc" gives Unlocked true, Completed false, Score 0.
	/// </summary>
	public void SetData(string saveString)
    {
		string[] parts = saveString.Split('_');

		if (parts.Length == 3)
        {			
			int numberValue = 0;	
			
			bool parseResult = int.TryParse(parts[0], out numberValue);

			if (parseResult == true)
			{
				if (numberValue == 0)
				{
					Unlocked = false;
				}
				else
				{
					Unlocked = true;
				}
			}
			else
			{
				Unlocked = false;
			}

			parseResult = int.TryParse(parts[1], out numberValue);

			if (parseResult == true)
			{
				if (numberValue == 0)
				{
					Completed = false;
				}
				else
				{
					Completed = true;
				}
			}
			else
			{
				Completed = false;
			}

			parseResult = int.TryParse(parts[2], out Score);

			if (parseResult == false)
			{
				Score = 0;
			}
		}
    }
}
