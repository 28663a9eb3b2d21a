/// <summary>
/// Selects a level of the current level pack, then goes to the given scene and panel (NONE for
/// staying).
/// </summary>
public class SelectLevelEvent : SelectIdEvent
{
    public Bus_UI.TypeOfScene goToSceneAfterSelect;
    public Bus_UI.TypeOfPanel goToPanelAfterSelect;

    public SelectLevelEvent(int index, bool add, bool stopAtEnd, Bus_UI.TypeOfScene goToScene, Bus_UI.TypeOfPanel goToPanel)
        : base(index, add, stopAtEnd)
    {
        goToSceneAfterSelect = goToScene;
        goToPanelAfterSelect = goToPanel;
    }
}
