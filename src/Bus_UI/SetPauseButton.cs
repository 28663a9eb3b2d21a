using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// When the button is clicked, an event is raised that should pause the game.
    /// </summary>
    public class SetPauseButton : OverrideButton
    { 
        [SerializeField] private SetToActivity setPauseToThisActivity;
        
        protected override void ButtonClick()
        {
            base.ButtonClick();
            
            // The target activity comes from the inspector, so this one class serves every
            // pause-related button.
            EventSystem.Instance.Raise(new PauseEvent(setPauseToThisActivity));
        }
    }
}
