using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// Pauses the game, continues it or toggles between the two.
    /// </summary>
    public class PauseEvent : GameEvent
    {
        public PauseEvent(SetToActivity setPauseToActivity)
        {
            SetPauseToActivity = setPauseToActivity;
        }

        public SetToActivity SetPauseToActivity { get; private set; }
    }

    /// <summary>
    /// Turns an on/off setting on, off or the other way round.
    /// </summary>
    public class SettingsEvent : GameEvent
    {
        public SettingsEvent(SetToActivity setToActivity, TypeOfSettings typeOfSettings)
        {
            SetToActivity = setToActivity;
            TheTypeOfSettings = typeOfSettings;
        }

        public SetToActivity SetToActivity { get; private set; }
        public TypeOfSettings TheTypeOfSettings { get; private set; }
    }

    /// <summary>
    /// The player went to the game's Facebook page.
    /// </summary>
    public class FacebookEvent : GameEvent
    {
    }
}
