using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// If a button couples to this class the function ShowAds is called
    /// </summary>
    public class ShowAdButton : OverrideButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();
            // The ad itself is shown by MainManager.
            Singleton<MainManager>.Instance.ShowAd();
        }
    }
}
