/*
 * Keeps one tutorial page active at a time: each SelectTutorialEvent, heard only while enabled,
 * moves the page index within the pages array, then every page is switched on or off to match.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// The tutorial popup: shows the one page that SelectTutorialEvent selects.
    /// </summary>
    public class TutorialPopUp : PopUp
    {
        [SerializeField]
        private GameObject[] pages;

        /// <summary>
        /// Starts at 0, but pages keep their scene state until the first event arrives.
        /// </summary>
        private int currentPage;

        void OnEnable()
        {
            EventSystem.Instance.AddListener<SelectTutorialEvent>(HandleSelectTutorialEvent);
        }

        void OnDisable()
        {
            EventSystem.Instance.RemoveListener<SelectTutorialEvent>(HandleSelectTutorialEvent);
        }

        private void HandleSelectTutorialEvent(SelectTutorialEvent e)
        {
            // A relative step starts from the page last chosen.
            currentPage = UtilityFunctions.CalculateSelectedId(e.index, e.stopAtEnd, 0, pages.Length, e.addToCurrentSelectedId, currentPage);

            for (int i = 0; i < pages.Length; i++)
            {
                UtilityFunctions.ChangeActiveState(pages[i], i == currentPage);
            }
        }
    }
}
