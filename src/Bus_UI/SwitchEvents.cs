using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// Asks for a panel to be shown; with toggle, a panel already showing is hidden instead and
    /// the one before it comes back.
    /// </summary>
    public class RequestSwitchPanelEvent : GameEvent
    {
        public TypeOfPanel thePanelToGoTo;
        public bool toggle;

        public RequestSwitchPanelEvent(TypeOfPanel panel, bool toggle)
        {
            thePanelToGoTo = panel;
            this.toggle = toggle;
        }
    }

    /// <summary>
    /// Tells which panel is showing after a switch.
    /// </summary>
    public class SucceededSwitchPanelEvent : GameEvent
    {
        public TypeOfPanel theTypeOfPanelItWasChangedTo;

        public SucceededSwitchPanelEvent(TypeOfPanel panel)
        {
            theTypeOfPanelItWasChangedTo = panel;
        }
    }

    /// <summary>
    /// Asks for a popup to be shown; with toggle, the popup is closed when it is already open.
    /// </summary>
    public class RequestSwitchPopUpEvent : GameEvent
    {
        public TypeOfPopup thePopupToShow;
        public bool toggle;

        public RequestSwitchPopUpEvent(TypeOfPopup popup, bool toggle)
        {
            thePopupToShow = popup;
            this.toggle = toggle;
        }
    }

    /// <summary>
    /// Asks for another scene to be loaded.
    /// </summary>
    public class RequestSwitchSceneEvent : GameEvent
    {
        public TypeOfScene theSceneToGoTo;

        public RequestSwitchSceneEvent(TypeOfScene scene)
        {
            theSceneToGoTo = scene;
        }
    }
}
