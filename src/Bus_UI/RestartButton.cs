using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// When the button is clicked, an event is raised that should restart the level.
    /// </summary>
    public class RestartButton : OverrideButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();

            EventSystem.Instance.Raise(new RestartEvent());
        }
    }
}
