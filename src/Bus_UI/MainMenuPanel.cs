/*
 * Runs the main menu's daily mission card. On each Show it loads the current daily mission, fills
 * the card and slides it from startY to endY. While the menu is enabled, it also refreshes the
 * card when that mission is completed. The card has a basic view and an info view, toggled by
 * ToggleDailyMissionScreen and tracked in basicShown.
 */
using UnityEngine;
using WelbeVel.Events;
using UnityEngine.UI;
using LostTemple.Objectives;

namespace Bus_UI
{
    public class MainMenuPanel : Panel
    {
        #region FieldVariables

        [SerializeField]
        private RectTransform dailyMissionContainer;

        [SerializeField]
        private GameObject basicDailyMissionScreen;

        [SerializeField]
        private GameObject infoDailyMissionScreen;

        /// <summary>
        /// startY is the card's world Y before the slide, endY its target height, and
        /// transitionTime the length of the slide.
        /// </summary>
        [SerializeField]
        private float startY;

        [SerializeField]
        private float endY;

        [SerializeField]
        private float transitionTime;

        [SerializeField]
        private Text infoText;

        [SerializeField]
        private Text missionTitle;

        [SerializeField]
        private Text missionRewardInGold;

        [SerializeField]
        private GameObject[] turnOnObjectsWhenMissionIsCompleted;

        [SerializeField]
        private GameObject[] turnOffObjectsWhenMissionIsCompleted;


        /// <summary>
        /// True while the basic view is showing; ToggleDailyMissionScreen flips it.
        /// </summary>
        private bool basicShown = false;

        #endregion

        #region EventMethods

        private void OnEnable()
        {
            EventSystem.Instance.AddListener<MissionCompletionEvent>(HandleMissionComplesionEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<MissionCompletionEvent>(HandleMissionComplesionEvent);
        }
        #endregion

        public override bool Show()
        {
            

            // Only Y changes. The card is put back at its start height on every Show, so the slide
            // plays again.
            dailyMissionContainer.position = new Vector3(dailyMissionContainer.transform.position.x, startY, dailyMissionContainer.transform.position.z);

            Mission currentDailyMission = Singleton<MissionManager>.Instance.CurrentDailyMission;

            // With no mission yet, the manager is asked to check and is read again. If there is
            // still none, the card is neither filled nor slid.
            if (currentDailyMission == null)
            {
                Singleton<MissionManager>.Instance.CheckForDailyMissions();
                currentDailyMission = Singleton<MissionManager>.Instance.CurrentDailyMission;
            }

            if (currentDailyMission != null)
            {
                ChangeScreenAccordingToMission(currentDailyMission);
                // Each Show opens on the basic view.
                SwitchDailyMissionScreen(true);
                LeanTween.move(dailyMissionContainer, new Vector3(dailyMissionContainer.transform.localPosition.x, endY, (dailyMissionContainer.transform.localPosition.z)), transitionTime);
            }

            // Returns the base result, which is true only if the container was hidden before.
            return base.Show();
        }


        private void HandleMissionComplesionEvent(MissionCompletionEvent e)
        {
            // Only a completed mission that is the current daily one refreshes the card.
            if (e.TheMission.CompletedState == Mission.Completion.Completed)
            {
                if (e.TheMission == Singleton<MissionManager>.Instance.CurrentDailyMission)
                {
                    ChangeScreenAccordingToMission(e.TheMission);
                }
            }
        }

        private void ChangeScreenAccordingToMission(Mission _theMission)
        {
            infoText.text = _theMission.MissionDescription;

            missionTitle.text = _theMission.NameOfMission;

            missionRewardInGold.text = _theMission.MissionRewardInGold().ToString();

            // A completed mission switches on the first group and off the second; an incomplete
            // one does the opposite.
            bool complete = _theMission.CompletedState == Mission.Completion.Completed;

            foreach (var item in turnOnObjectsWhenMissionIsCompleted)
            {
                UtilityFunctions.ChangeActiveState(item, complete);
            }

            foreach (var item in turnOffObjectsWhenMissionIsCompleted)
            {
                UtilityFunctions.ChangeActiveState(item, !complete);
            }
        }

        public void ToggleDailyMissionScreen()
        {
            SwitchDailyMissionScreen(!basicShown);
        }

        public void SwitchDailyMissionScreen(bool showBasic)
        {
            UtilityFunctions.ChangeActiveState(basicDailyMissionScreen, showBasic);
            UtilityFunctions.ChangeActiveState(infoDailyMissionScreen, !showBasic);

            basicShown = showBasic;
        }
    }
}
