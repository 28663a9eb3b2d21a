using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// When the button is clicked, the call for the popup switch is raised.
    /// </summary>
    public class ChangePopupButton : OverrideButton
    {
        [SerializeField] private TypeOfPopup thePopupToShow;
        [SerializeField] private bool toggle;
        
        protected override void ButtonClick()
        {
            base.ButtonClick();
            
            // Only raises the request. The toggle flag is passed through for whoever handles the
            // popup switch.
            EventSystem.Instance.Raise(new RequestSwitchPopUpEvent(thePopupToShow,toggle));
        }
    }
}
