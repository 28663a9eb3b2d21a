/*
 * Raises a level selection event with the inherited index settings plus the scene and panel set
 * here. What happens after selection is left to the event's handlers.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectLevelButton : SelectIdButton
    {
        [SerializeField] private TypeOfScene goToSceneAfterSelect;
        [SerializeField] private TypeOfPanel goToPanelAfterSelect;

        protected override void ButtonClick()
        {
            base.ButtonClick();
            
            EventSystem.Instance.Raise(new SelectLevelEvent(index, addToCurrentIndex, stopAtEnd, goToSceneAfterSelect, goToPanelAfterSelect));
        }
    }
}
