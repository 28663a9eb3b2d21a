/// <summary>
/// Horizontal alignment
/// </summary>
public enum KGFAlignmentHorizontal
{
    Left,
    Middle,
    Right
}
