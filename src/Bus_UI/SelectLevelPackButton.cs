/*
 * Raises a level pack selection event whose first argument is the inspector flag isNull, followed
 * by the inherited index and flags.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectLevelPackButton : SelectIdButton
    {
        [SerializeField] private bool isNull;
        protected override void ButtonClick()
        {
            base.ButtonClick();

            EventSystem.Instance.Raise(new SelectLevelPackEvent(isNull, index, addToCurrentIndex, stopAtEnd));
        }
    }
}
