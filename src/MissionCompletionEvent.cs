using WelbeVel.Events;

namespace LostTemple.Objectives
{
    /// <summary>
    /// Tells that a mission has been completed and its reward paid.
    /// </summary>
    public class MissionCompletionEvent : GameEvent
    {
        public MissionCompletionEvent(Mission mission)
        {
            TheMission = mission;
        }

        public Mission TheMission { get; private set; }
    }
}
