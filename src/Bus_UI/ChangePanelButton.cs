using UnityEngine;

namespace Bus_UI
{
    /// <summary>
    /// When the button is clicked, the call for the panel switch is raised.
    /// </summary>
    public class ChangePanelButton : OverrideButton
    {
        [SerializeField] private TypeOfPanel thePanelToGoTo;
        [SerializeField] private bool toggle;

        protected override void ButtonClick()
        {
            base.ButtonClick();
            // Only raises the request. The toggle flag is passed through for whoever handles the
            // panel switch.
            WelbeVel.Events.EventSystem.Instance.Raise(new RequestSwitchPanelEvent(thePanelToGoTo,toggle));
        }
    }	
}
