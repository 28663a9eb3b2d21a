using UnityEngine;

namespace Bus_UI
{
    /// <summary>
    /// When the button is clicked, the call for a scene switch is raised.
    /// </summary>
    public class ChangeSceneButton : OverrideButton
    {
        [SerializeField] private TypeOfScene theSceneToGoTo;

        protected override void ButtonClick()
        {
            base.ButtonClick();
            // The scene change itself is left to whoever listens for RequestSwitchSceneEvent.
            WelbeVel.Events.EventSystem.Instance.Raise(new RequestSwitchSceneEvent(theSceneToGoTo));
        }
    }	
}
