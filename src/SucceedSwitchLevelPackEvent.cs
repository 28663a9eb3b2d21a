using WelbeVel.Events;

/// <summary>
/// Tells that the current level pack has changed, carrying the new one.
/// </summary>
public class SucceedSwitchLevelPackEvent : GameEvent
{
    public SucceedSwitchLevelPackEvent(LevelPack pack)
    {
        SwitchedLevelPack = pack;
    }

    public LevelPack SwitchedLevelPack { get; private set; }
}
