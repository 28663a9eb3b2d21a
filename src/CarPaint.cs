using UnityEngine;

/// <summary>
/// A colour a car can be painted in, bought in the garage.
/// </summary>
[System.Serializable]
public class CarPaint
{
    public bool Unlocked;

    [SerializeField]
    private int paintCost;
    [SerializeField]
    private Color paintColor = Color.white;

    public int PaintCost
    {
        get { return paintCost; }
    }

    public Color PaintColor
    {
        get { return paintColor; }
    }
}
