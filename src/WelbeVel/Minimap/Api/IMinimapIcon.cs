/*
 * Minimap icon contract: ZoomFactor is get-only and is set through SetZoomFactor, while Zoom takes
 * a float.
 */
namespace WelbeVel.Minimap.Api
{
    public interface IMinimapIcon
    {
        float ZoomFactor { get; }

        void SetZoomFactor(float zoom);
        void Zoom(float zoom);
    }
}
