using UnityEngine;

/// <summary>
/// How a level rates the driving: the passengers' happiness at the start, the happiness levels
/// that set the score multiplier, and the happiness and gold each reward or penalty is worth.
/// Penalties are written as positive amounts; LevelHandler takes them off.
/// </summary>
[System.Serializable]
public class Difficulty
{
    /// <summary>
    /// A happiness level is reached from its border up; the dashboard shows its icon.
    /// </summary>
    [System.Serializable]
    public class HappinessLevel
    {
        public float HappinessBorder;
        public float HappinessMultiplier = 1f;
        public Sprite HappinessIcon;
    }

    public float StartingHappiness;

    /// <summary>
    /// Sorted from the highest border down: the first border met is the level taken.
    /// </summary>
    public HappinessLevel[] HappinessLevels;

    public float HappinessRewardForRidingThroughGreenLight;
    public float GoldRewardForRidingThroughGreenLight;

    public float HappinessPenaltyForRidingThroughRedLight;
    public float GoldPenaltyForRidingThroughRedLight;

    public float HappinessPenalyForCausingAccident;
    public float GoldPenaltyForCausingAccident;

    public float HappinessPenaltyForHardBreak;
    public float GoldPenaltyForHardBreak;

    public float HappinessPenaltyForArrivingTooLate;
    public float GoldPenaltyForArrivingTooLate;

    public float HappinessRewardForArrivingInTime;
    public float GoldRewardForArrivingInTime;
}
