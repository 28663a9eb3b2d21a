/*
 * Keeps two serialized sets of car customization data, one for buses and one for taxis, and passes
 * the matching set to the customization manager whenever a car type switch event arrives. The
 * listener is added when the component is enabled and removed when it is disabled, so disabled
 * instances ignore switches.
 */
using UnityEngine;
using WelbeVel.Events;

public class BusTaxiSwitcher : MonoBehaviour
{
    
    [SerializeField] private CarCustomization[] carDataBus;
    [SerializeField] private CarCustomization[] carDataTaxi;

    public CarCustomization[] CarDataBus
    {
        get { return carDataBus; }
    }

    public CarCustomization[] CarDataTaxi
    {
        get { return carDataTaxi; }
    }

    private void SwitchToBus()
    {
        PassCarData(carDataBus);
    }

    private void SwitchToTaxi()
    {
        PassCarData(carDataTaxi);
    }

    private void PassCarData(CarCustomization[] carData)
    {
        Singleton<CustomizationManager>.Instance.SetCarData(carData);
    }

    private void OnEnable()
    {
        EventSystem.Instance.AddListener<CarTypeSwitchEvent>(ReceivedEvent);
    }

    private void OnDisable()
    {
        EventSystem.Instance.RemoveListener<CarTypeSwitchEvent>(ReceivedEvent);
    }

    private void ReceivedEvent(CarTypeSwitchEvent evt)
    {
        // Any car type other than Bus or Taxi falls back to the bus data, just like the Bus case.
        switch (evt.CarType)
        {
            case CarType.Bus:
                SwitchToBus();
                break;
            
            case CarType.Taxi:
                SwitchToTaxi();
                break;
            default:
                SwitchToBus();
                break;
        }
    }
}
