/// <summary>
/// Two orientation choices: Horizontal (0, the default) and Vertical (1).
/// </summary>
public enum KGFOrientation
{
    Horizontal,
    Vertical
}
