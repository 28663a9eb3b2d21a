using UnityEngine;

/// <summary>
/// The garage's data: the cars of the current car type (BusTaxiSwitcher hands them over), the
/// drivers, and which car and driver are chosen. Reads the saved unlocks and choices at the start.
/// </summary>
public class CustomizationManager : Singleton<CustomizationManager>
{
    public enum TypeOfCustomization
    {
        None,
        Car,
        Driver,
        Paint,
    }

    /// <summary>
    /// The PlayerPrefs key of the driver chosen.
    /// </summary>
    public const string SELECTED_DRIVER_SAVE_KEY = "SelectedDriver";

    [SerializeField]
    private DriverCustomization[] drivers;

    private CarCustomization[] carData;

    public CarCustomization[] CarData
    {
        get { return carData; }
    }

    public int CarDataLength
    {
        get { return carData.Length; }
    }

    public DriverCustomization[] Drivers
    {
        get { return drivers; }
    }

    public int DriverLength
    {
        get { return drivers.Length; }
    }

    public CarCustomization CurrentCar { get; set; }

    /// <summary>
    /// The index of the chosen car in CarData.
    /// </summary>
    public int SelectedCar { get; set; }

    public DriverCustomization CurrentDriver { get; set; }

    public int SelectedDriver { get; set; }

    /// <summary>
    /// The PlayerPrefs key of a car's unlock, e.g. "Car_Bus_1".
    /// </summary>
    public static string CarSaveKey(CarType carType, int carIndex)
    {
        return "Car_" + carType + "_" + carIndex;
    }

    /// <summary>
    /// The PlayerPrefs key of a paint's unlock, e.g. "Car_Bus_1_Paint_2".
    /// </summary>
    public static string PaintSaveKey(CarType carType, int carIndex, int paintIndex)
    {
        return CarSaveKey(carType, carIndex) + "_Paint_" + paintIndex;
    }

    /// <summary>
    /// The PlayerPrefs key of the paint chosen for a car, e.g. "Car_Bus_1_SelectedPaint".
    /// </summary>
    public static string SelectedPaintSaveKey(CarType carType, int carIndex)
    {
        return CarSaveKey(carType, carIndex) + "_SelectedPaint";
    }

    /// <summary>
    /// The PlayerPrefs key of a driver's unlock, e.g. "Driver_0".
    /// </summary>
    public static string DriverSaveKey(int driverIndex)
    {
        return "Driver_" + driverIndex;
    }

    /// <summary>
    /// The PlayerPrefs key of the car chosen among the cars of that type.
    /// </summary>
    public static string SelectedCarSaveKey(CarType carType)
    {
        return "SelectedCar_" + carType;
    }

    /// <summary>
    /// Reads back the unlocks of every car, paint and driver (those never saved keep the values
    /// they were given), the paint chosen for each car and the driver chosen, then takes the cars
    /// of the current car type.
    /// </summary>
    private void Start()
    {
        BusTaxiSwitcher switcher = Singleton<BusTaxiSwitcher>.Instance;
        foreach (CarCustomization[] cars in new[] { switcher.CarDataBus, switcher.CarDataTaxi })
        {
            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].Unlocked = LoadUnlock(CarSaveKey(cars[i].CarType, i), cars[i].Unlocked);
                for (int j = 0; j < cars[i].CarPaintLength; j++)
                {
                    cars[i].CarPaints[j].Unlocked = LoadUnlock(PaintSaveKey(cars[i].CarType, i, j), cars[i].CarPaints[j].Unlocked);
                }
                cars[i].CustomizePaint(false, PlayerPrefs.GetInt(SelectedPaintSaveKey(cars[i].CarType, i), 0));
            }
        }

        for (int i = 0; i < drivers.Length; i++)
        {
            drivers[i].Unlocked = LoadUnlock(DriverSaveKey(i), drivers[i].Unlocked);
        }
        SelectedDriver = PlayerPrefs.GetInt(SELECTED_DRIVER_SAVE_KEY, 0);
        CurrentDriver = drivers[SelectedDriver];

        SetCarData(Constants.CURRENT_CAR_TYPE == CarType.Taxi ? switcher.CarDataTaxi : switcher.CarDataBus);
    }

    /// <summary>
    /// Takes these cars, all of one type, and the one saved as chosen among them.
    /// </summary>
    public void SetCarData(CarCustomization[] newCarData)
    {
        carData = newCarData;
        SelectedCar = PlayerPrefs.GetInt(SelectedCarSaveKey(carData[0].CarType), 0);
        CurrentCar = carData[SelectedCar];
    }

    private static bool LoadUnlock(string key, bool unlocked)
    {
        return PlayerPrefs.GetInt(key, unlocked ? 1 : 0) == 1;
    }
}
