/*
 * Plays the click sound, then asks the ad agent to show a rewarded video.
 */
using UnityEngine;

namespace Bus_UI
{
    public class PlayMovieButton : OverrideButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();
            Supersonic.Agent.showRewardedVideo();
        }
    }	
}
