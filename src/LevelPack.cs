using UnityEngine;

/// <summary>
/// A group of levels shown together on the level select, with its picture and colour. The first
/// pack is open; a later one opens once every level of the pack before it is completed.
/// </summary>
[System.Serializable]
public class LevelPack
{
    [SerializeField]
    private Texture pictureOfPack;
    [SerializeField]
    private Color colorOfPack = Color.white;
    [SerializeField]
    private Level[] levelsOfThisPack;

    public Texture PictureOfPack
    {
        get { return pictureOfPack; }
    }

    public Color ColorOfPack
    {
        get { return colorOfPack; }
    }

    public Level[] LevelsOfThisPack
    {
        get { return levelsOfThisPack; }
    }

    /// <summary>
    /// The pack before this one in its list, null for the first; GameManager sets it at the start.
    /// </summary>
    public LevelPack PreviousPack { get; set; }

    public bool Unlocked
    {
        get { return PreviousPack == null || System.Array.TrueForAll(PreviousPack.LevelsOfThisPack, level => level.Completed); }
    }
}
