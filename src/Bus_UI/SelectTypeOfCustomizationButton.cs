/*
 * After the click sound, raises an event naming the customization category picked in the
 * inspector, for its listeners to act on.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectTypeOfCustomizationButton : OverrideButton
    {
        [SerializeField] private CustomizationManager.TypeOfCustomization theTypeOfCustomizationToSelect;

        protected override void ButtonClick()
        {
            base.ButtonClick();
            EventSystem.Instance.Raise(new SelectTypeOfCustomization(theTypeOfCustomizationToSelect));
        }
    }
}
