using UnityEngine;

/// <summary>
/// A car to choose in the garage: its type, price, paints and the prefab it is made from. The
/// car made last is the one shown, and a change of paint colours it.
/// </summary>
[System.Serializable]
public class CarCustomization
{
    public bool Unlocked;

    [SerializeField]
    private CarType carType;
    [SerializeField]
    private int carCost;
    /// <summary>
    /// Liking the Facebook page unlocks this car for free.
    /// </summary>
    [SerializeField]
    private bool unlockableByLikingFacebook;
    [SerializeField]
    private GameObject carPrefab;
    [SerializeField]
    private CarPaint[] carPaints;

    private int currentCarPaintIndex;
    private GameObject shownCar;

    public CarType CarType
    {
        get { return carType; }
    }

    public int CarCost
    {
        get { return carCost; }
    }

    public bool UnlockableByLikingFacebook
    {
        get { return unlockableByLikingFacebook; }
    }

    public CarPaint[] CarPaints
    {
        get { return carPaints; }
    }

    public CarPaint CurrentCarPaint
    {
        get { return carPaints[currentCarPaintIndex]; }
    }

    public int CurrentCarPaintIndex
    {
        get { return currentCarPaintIndex; }
    }

    public int CarPaintLength
    {
        get { return carPaints.Length; }
    }

    /// <summary>
    /// Takes the paint at the index, or that many further from the current one when
    /// addToCurrent, wrapping round, and colours the car shown.
    /// </summary>
    public void CustomizePaint(bool addToCurrent, int index)
    {
        currentCarPaintIndex = UtilityFunctions.CalculateSelectedId(index, false, 0, carPaints.Length, addToCurrent, currentCarPaintIndex);
        ColourShownCar();
    }

    /// <summary>
    /// A new car from the prefab, in the current paint; it becomes the car shown.
    /// </summary>
    public GameObject QuickInstantiateCar()
    {
        shownCar = Object.Instantiate(carPrefab);
        ColourShownCar();
        return shownCar;
    }

    public RCCCarControllerV2 QuickInstantiateCarController()
    {
        return QuickInstantiateCar().GetComponent<RCCCarControllerV2>();
    }

    private void ColourShownCar()
    {
        if (shownCar != null)
        {
            foreach (MeshRenderer meshRenderer in shownCar.GetComponentsInChildren<MeshRenderer>())
            {
                meshRenderer.material.color = CurrentCarPaint.PaintColor;
            }
        }
    }
}
