/*
 * When clicked, this button runs the base click handling, turns off the saved rating request,
 * raises an event to switch the rate-game popup, and opens the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

namespace Bus_UI {
    public class RateGameButton : OverrideButton {
        public RateGameButton() {

        }

        protected override void ButtonClick() {
            base.ButtonClick();
            Singleton<SaveScore>.Instance.AskForRating = false;
            EventSystem.Instance.Raise(new RequestSwitchPopUpEvent(TypeOfPopup.RATE_GAME, true));
            Application.OpenURL("market://details?id=com.example.ratedgame");
        }
    }
}
