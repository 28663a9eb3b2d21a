/*
 * Same flow as the other select buttons, but the inherited index settings go out in a garage
 * selection event.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectGarageButton : SelectIdButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();

            EventSystem.Instance.Raise(new SelectGarageEvent(index, addToCurrentIndex, stopAtEnd));
        }
    }
}
