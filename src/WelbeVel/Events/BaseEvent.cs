namespace WelbeVel.Events
{
    /// <summary>
    /// Base of every message sent through the EventSystem.
    /// </summary>
    public class BaseEvent
    {
    }
}
