/// <summary>
/// Vertical alignment
/// </summary>
public enum KGFAlignmentVertical
{
    Top,
    Middle,
    Bottom
}
