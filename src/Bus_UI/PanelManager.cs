using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// Shows one panel of the scene at a time and at most one popup, as RequestSwitchPanelEvent
    /// and RequestSwitchPopUpEvent ask, and tells the panel now shown with
    /// SucceededSwitchPanelEvent.
    /// </summary>
    public class PanelManager : MonoBehaviour
    {
        [SerializeField]
        private Panel[] panels;

        [SerializeField]
        private PopUp[] popUps;

        private TypeOfPanel currentPanel = TypeOfPanel.NONE;
        private TypeOfPanel previousPanel = TypeOfPanel.NONE;
        private TypeOfPopup currentPopUp = TypeOfPopup.NONE;

        void OnEnable()
        {
            EventSystem.Instance.AddListener<RequestSwitchPanelEvent>(HandleRequestSwitchPanelEvent);
            EventSystem.Instance.AddListener<RequestSwitchPopUpEvent>(HandleRequestSwitchPopUpEvent);
        }

        void OnDisable()
        {
            EventSystem.Instance.RemoveListener<RequestSwitchPanelEvent>(HandleRequestSwitchPanelEvent);
            EventSystem.Instance.RemoveListener<RequestSwitchPopUpEvent>(HandleRequestSwitchPopUpEvent);
        }

        /// <summary>
        /// Starts on the panel GameManager forces, clearing it, else on the first panel, with no
        /// popup open.
        /// </summary>
        void Start()
        {
            TypeOfPanel startingPanel = Singleton<GameManager>.Instance.ForcedStartingPanel;
            if (startingPanel != TypeOfPanel.NONE)
            {
                Singleton<GameManager>.Instance.ForcedStartingPanel = TypeOfPanel.NONE;
            }
            else
            {
                startingPanel = panels[0].MyType;
            }

            SwitchPanel(startingPanel);
            SwitchPopUp(TypeOfPopup.NONE);
        }

        private void HandleRequestSwitchPanelEvent(RequestSwitchPanelEvent e)
        {
            SwitchPanel(e.toggle && e.thePanelToGoTo == currentPanel ? previousPanel : e.thePanelToGoTo);
        }

        private void HandleRequestSwitchPopUpEvent(RequestSwitchPopUpEvent e)
        {
            SwitchPopUp(e.toggle && e.thePopupToShow == currentPopUp ? TypeOfPopup.NONE : e.thePopupToShow);
        }

        private void SwitchPanel(TypeOfPanel panelToShow)
        {
            foreach (Panel panel in panels)
            {
                if (panel.MyType == panelToShow)
                {
                    panel.Show();
                }
                else
                {
                    panel.Hide();
                }
            }

            if (panelToShow != currentPanel)
            {
                previousPanel = currentPanel;
                currentPanel = panelToShow;
            }

            EventSystem.Instance.Raise(new SucceededSwitchPanelEvent(currentPanel));
        }

        /// <summary>
        /// Shows the popup and closes the others; NONE, or a popup this scene lacks, closes them all.
        /// </summary>
        private void SwitchPopUp(TypeOfPopup popUpToShow)
        {
            currentPopUp = TypeOfPopup.NONE;
            foreach (PopUp popUp in popUps)
            {
                popUp.SetShown(popUp.MyType == popUpToShow);
                if (popUp.MyType == popUpToShow)
                {
                    currentPopUp = popUpToShow;
                }
            }

            Singleton<SaveScore>.Instance.ThePopUpState = currentPopUp == TypeOfPopup.NONE ? SaveScore.PopUpState.NoPopUp : SaveScore.PopUpState.PopUpShown;
        }
    }
}
