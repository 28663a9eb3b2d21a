using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Custom control that can be displayed in a dropdown menu
/// </summary>
public interface KGFICustomGUI
{
    /// <summary>
    /// Gets the name of the control. It will be displayed in the dropdown menu
    /// </summary>
    /// <returns></returns>
    string GetName();
    /// <summary>
    /// Header text for the control; the dropdown entry itself uses GetName.
    /// </summary>
    string GetHeaderName();
    /// <summary>
    /// Gets the icon that will be displayed next the item name in the dropdown menu
    /// </summary>
    /// <returns></returns>
    Texture2D GetIcon();
    /// <summary>
    /// Called when OnGUI is called.
    /// </summary>
    void Render();

}
