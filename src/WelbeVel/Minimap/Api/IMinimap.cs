/*
 * Minimap contract: the zoom limits and the current zoom are get-only here, so callers change zoom
 * only through SetZoom, ZoomIn, ZoomOut or ResetZoom.
 */
namespace WelbeVel.Minimap.Api
{
    using System;

    public interface IMinimap
    {
        event Action<float> OnResize;

        float CurrentZoom { get; }

        float MaxZoom { get; }

        float MinZoom { get; }

        float NormalZoom { get; }

        void Init();
        
        void ResetZoom();
        void SetCamera(UnityEngine.Camera cam);
        void SetZoom(float min, float max, float normalZoom);
        void ZoomIn(float steps);
        void ZoomOut(float steps);
    }
}
