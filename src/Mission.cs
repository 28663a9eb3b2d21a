using UnityEngine;

/// <summary>
/// A goal on one of the values a level reports, checked at one moment of the game, paid in gold
/// once it is met.
/// </summary>
[System.Serializable]
public class Mission
{
    /// <summary>
    /// A mission met waits for its reward until the level ends, then it is completed.
    /// </summary>
    public enum Completion
    {
        NotCompleted,
        WaitingForReward,
        Completed,
    }

    public enum CheckTime
    {
        CheckDuringGameUpdate,
        CheckAtEndOfLevelPart,
        CheckAtEndOfLevel,
        CheckAtEndOfLevelPack,
    }

    /// <summary>
    /// The value the goal is on. Speed is in km/h, the times are the seconds left.
    /// </summary>
    public enum Goal
    {
        Mistakes,
        PassengersTransported,
        Speed,
        TotalTime,
        PartTime,
        Happiness,
    }

    [SerializeField]
    private string nameOfMission;
    [SerializeField]
    private string missionDescription;
    [SerializeField]
    private int rewardInGold;
    [SerializeField]
    private CheckTime timeToCheck;
    [SerializeField]
    private Goal goal;
    /// <summary>
    /// The most mistakes allowed, or the least of any other value, e.g. Speed 60 is met at 60
    /// km/h and faster.
    /// </summary>
    [SerializeField]
    private int goalValue;

    public string NameOfMission
    {
        get { return nameOfMission; }
    }

    public string MissionDescription
    {
        get { return missionDescription; }
    }

    public CheckTime TimeToCheck
    {
        get { return timeToCheck; }
    }

    public Completion CompletedState { get; set; }

    public int MissionRewardInGold()
    {
        return rewardInGold;
    }

    public bool GoalIsMet(int mistakes, int passengersTransported, int speed, int totalTime, int partTime, int happiness)
    {
        switch (goal)
        {
            case Goal.Mistakes:
                return mistakes <= goalValue;
            case Goal.PassengersTransported:
                return passengersTransported >= goalValue;
            case Goal.Speed:
                return speed >= goalValue;
            case Goal.TotalTime:
                return totalTime >= goalValue;
            case Goal.PartTime:
                return partTime >= goalValue;
            default:
                return happiness >= goalValue;
        }
    }
}
