/*
 * Event carrying the car type to switch to; the value is set at construction and can only be read
 * afterwards.
 */
using WelbeVel.Events;

public class CarTypeSwitchEvent : BaseEvent
{
    private CarType carType;

    public CarTypeSwitchEvent(CarType carType)
    {
        this.carType = carType;
    }

    public CarType CarType
    {
        get { return carType; }
    }
}
