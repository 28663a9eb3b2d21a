/// <summary>
/// Interface for a control that uses OnGUI()
/// </summary>
public interface KGFIControl
{
    /// <summary>
    /// Called every time OnGUI() was called in a camera GameObject's script
    /// </summary>
    void Render();

    /// <summary>
    /// Gets the Name of the control instance
    /// </summary>
    /// <returns></returns>
    string GetName();

    /// <summary>
    /// Gets the visibility of the control
    /// </summary>
    /// <returns></returns>
    bool IsVisible();
}
