using System;
using UnityEngine;

/// <summary>
/// The parts of the player's car that a level uses: the seats, the paths passengers walk into and
/// out of it, the door animation, the camera views and the directional arrow.
/// </summary>
public class PlayerVariables : MonoBehaviour
{
    /// <summary>
    /// A seat in the car; a passenger given the seat sits at placeToSit.
    /// </summary>
    [Serializable]
    public class PassengerSeat
    {
        [SerializeField]
        private bool available = true;
        public Transform placeToSit;

        public bool Available
        {
            get { return available; }
            set { available = value; }
        }
    }

    /// <summary>
    /// A camera view of the car: the camera sits at CameraPoint and looks at ToLookAtPoint. The
    /// arrow, when shown, is placed at ArrowOffset from ToLookAtPoint.
    /// </summary>
    [Serializable]
    public class CameraViewPoint
    {
        [SerializeField]
        private Transform cameraPoint;
        [SerializeField]
        private Transform toLookAtPoint;
        [SerializeField]
        private bool showArrow;
        [SerializeField]
        private Vector3 arrowOffset;

        public Transform CameraPoint
        {
            get { return cameraPoint; }
        }

        public Transform ToLookAtPoint
        {
            get { return toLookAtPoint; }
        }

        public bool ShowArrow
        {
            get { return showArrow; }
        }

        public Vector3 ArrowOffset
        {
            get { return arrowOffset; }
        }
    }

    [SerializeField]
    private PassengerSeat placeForDriverToSit;
    [SerializeField]
    private PassengerSeat[] placesToSit;
    [SerializeField]
    private Transform[] pathToBus;
    [SerializeField]
    private Transform[] pathFromBus;
    [SerializeField]
    private Animation doorAnimation;
    [SerializeField]
    private AnimationClip openAnimation;
    [SerializeField]
    private AnimationClip closeAnimation;
    [SerializeField]
    private CameraViewPoint[] theCameraViewPoints;
    [SerializeField]
    private CameraViewPoint lookAtDoorViewPoint;
    [SerializeField]
    private DirectionalArrow theDirectionalArrow;

    public PassengerSeat PlaceForDriverToSit
    {
        get { return placeForDriverToSit; }
    }

    /// <summary>
    /// The seats for passengers.
    /// </summary>
    public PassengerSeat[] PlacesToSit
    {
        get { return placesToSit; }
    }

    /// <summary>
    /// The points passengers walk along to get in, ending at the door.
    /// </summary>
    public Transform[] PathToBus
    {
        get { return pathToBus; }
    }

    /// <summary>
    /// The points passengers walk along to get out, starting at the door.
    /// </summary>
    public Transform[] PathFromBus
    {
        get { return pathFromBus; }
    }

    public Animation DoorAnimation
    {
        get { return doorAnimation; }
    }

    public AnimationClip OpenAnimation
    {
        get { return openAnimation; }
    }

    public AnimationClip CloseAnimation
    {
        get { return closeAnimation; }
    }

    /// <summary>
    /// The views the player can choose while driving.
    /// </summary>
    public CameraViewPoint[] TheCameraViewPoints
    {
        get { return theCameraViewPoints; }
    }

    /// <summary>
    /// The view used while passengers get in and out.
    /// </summary>
    public CameraViewPoint LookAtDoorViewPoint
    {
        get { return lookAtDoorViewPoint; }
    }

    public DirectionalArrow TheDirectionalArrow
    {
        get { return theDirectionalArrow; }
    }
}
