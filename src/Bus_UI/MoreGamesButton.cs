/*
 * After the click sound, opens the store listing through an app-store link. If that call throws,
 * it opens the web version of the listing instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Bus_UI
{
    public class MoreGamesButton : OverrideButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();
            try
            {
                Application.OpenURL("market://search?q=pub:WelbeVel");
            }
            catch
            {
                Application.OpenURL("https://play.google.com/store/apps/developer?id=WelbeVel");
            }
        }
    }	
}
