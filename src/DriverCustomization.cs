using UnityEngine;
using Traffic;

/// <summary>
/// A driver to choose in the garage: its price and the prefab it is made from.
/// </summary>
[System.Serializable]
public class DriverCustomization
{
    public bool Unlocked;

    [SerializeField]
    private int driverCost;
    [SerializeField]
    private AnimatedPerson driverPrefab;

    public int DriverCost
    {
        get { return driverCost; }
    }

    /// <summary>
    /// A new driver from the prefab.
    /// </summary>
    public GameObject InstantiateDriver()
    {
        return Object.Instantiate(driverPrefab.gameObject);
    }

    public AnimatedPerson InstantiateDriverClass()
    {
        return InstantiateDriver().GetComponent<AnimatedPerson>();
    }
}
