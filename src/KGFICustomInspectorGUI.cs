/// <summary>
/// Interface for any class that will draw UI for a selected game object.
/// </summary>
public interface KGFICustomInspectorGUI
{
    /// <summary>
    /// Used internally to draw controls in game objects' Inspectors.
    /// </summary>
    /// <param name="theObject">Game object that is selected.</param>
    /// <param name="theIsPrefab">TRUE if Inspector is visible for a prefab (when prefab is selected in Hierarchy).</param>
    void DrawInspectorGUI(object theObject, bool theIsPrefab);
}
