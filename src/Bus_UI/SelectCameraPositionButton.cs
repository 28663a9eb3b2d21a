/*
 * After the click sound, raises a camera selection event carrying the inherited index and both
 * flags.
 */
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectCameraPositionButton : SelectIdButton
    {
        protected override void ButtonClick()
        {
            base.ButtonClick();

            EventSystem.Instance.Raise(new SelectCameraEvent(index, addToCurrentIndex, stopAtEnd));
        }
    }
}
