/*
 * Hides itself at start once the saved score records a like. A click raises a Facebook event,
 * opens a web page, records the like and hides the button.
 */
using WelbeVel.Events;

namespace Bus_UI
{
    public class FacebookButton : OverrideButton
    {
        public void Start()
        {
            if (Singleton<SaveScore>.Instance.LikedOnFaceBook) gameObject.SetActive(false);
        }

        protected override void ButtonClick()
        {
            base.ButtonClick();

            EventSystem.Instance.Raise(new FacebookEvent());
            UnityEngine.Application.OpenURL("https://www.facebook.com/WelbeVel");

            Singleton<SaveScore>.Instance.LikedOnFaceBook = true;

            gameObject.SetActive(false);
        }
    }
}
