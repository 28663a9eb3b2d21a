/// <summary>
/// Contract for an object that renders its GUI and reports an integer layer.
/// </summary>
public interface KGFIGui2D
{
    void RenderGUI();
    int GetLayer();
}
