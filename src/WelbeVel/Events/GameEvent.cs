namespace WelbeVel.Events
{
    /// <summary>
    /// A message about something that happened in the game.
    /// </summary>
    public class GameEvent : BaseEvent
    {
    }
}
