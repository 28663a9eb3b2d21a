/// <summary>
/// Orientation flag for the device. See UniWebView.SetOrientation.
/// </summary>
public enum UniWebViewOrientation
{
    /// <summary>
    /// Portrait orientation.
    /// </summary>
    Portrait,
    /// <summary>
    /// Landscape orientation, with landscape left or right supported.
    /// </summary>
    LandScape
}
