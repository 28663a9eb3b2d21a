using UnityEngine;

/// <summary>
/// Follows the player's car from the chosen view point: it sits at the view's camera point and
/// looks at the view's look-at point. While paused it stays where it is.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    /// <summary>
    /// The body of the car that is followed; the camera stays where it is until one is set.
    /// </summary>
    public Rigidbody playerRigid;

    private bool pause;
    private PlayerVariables.CameraViewPoint currentViewPoint;

    public bool Pause
    {
        set { pause = value; }
    }

    public void ChangeCameraViewPoint(PlayerVariables.CameraViewPoint newViewPoint)
    {
        currentViewPoint = newViewPoint;
    }

    void Update()
    {
        if (pause || playerRigid == null || currentViewPoint == null)
        {
            return;
        }
        transform.position = currentViewPoint.CameraPoint.position;
        transform.LookAt(currentViewPoint.ToLookAtPoint);
    }
}
