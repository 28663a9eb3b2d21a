using WelbeVel.Events;

namespace Bus_UI
{
    /// <summary>
    /// Selects the camera view point of the car.
    /// </summary>
    public class SelectCameraEvent : SelectIdEvent
    {
        public SelectCameraEvent(int index, bool addToCurrentSelectedId, bool stopAtEnd)
            : base(index, addToCurrentSelectedId, stopAtEnd)
        {
        }
    }

    /// <summary>
    /// Selects an item in the garage under the current type of customization.
    /// </summary>
    public class SelectGarageEvent : SelectIdEvent
    {
        public SelectGarageEvent(int index, bool addToCurrentSelectedId, bool stopAtEnd)
            : base(index, addToCurrentSelectedId, stopAtEnd)
        {
        }
    }

    /// <summary>
    /// Selects the page shown by the tutorial popup.
    /// </summary>
    public class SelectTutorialEvent : SelectIdEvent
    {
        public SelectTutorialEvent(int index, bool addToCurrentSelectedId, bool stopAtEnd)
            : base(index, addToCurrentSelectedId, stopAtEnd)
        {
        }
    }

    /// <summary>
    /// Selects what the garage customizes: the car, the driver or the paint.
    /// </summary>
    public class SelectTypeOfCustomization : GameEvent
    {
        public SelectTypeOfCustomization(CustomizationManager.TypeOfCustomization typeOfCustomization)
        {
            TheTypeOfCustomizationSelected = typeOfCustomization;
        }

        public CustomizationManager.TypeOfCustomization TheTypeOfCustomizationSelected { get; private set; }
    }
}
