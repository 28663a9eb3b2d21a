/*
 * Each time it is enabled, shows the taxi sprite when the global current car type is Taxi. For
 * Bus, or any other car type, it shows the bus sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarButtonImageSwitcher : MonoBehaviour
{
    
    public Image ImageToChange;
    public Sprite TaxiImage;
    public Sprite BusImage;

    private void OnEnable()
    {
        switch (Constants.CURRENT_CAR_TYPE)
        {
            case CarType.Bus:
                SwitchImage(BusImage);
                break;
            
            case CarType.Taxi:
                SwitchImage(TaxiImage);
                break;
            
            default:
                SwitchImage(BusImage);
                break;
        }
    }

    private void SwitchImage(Sprite image)
    {
        ImageToChange.sprite = image;
    }
}
