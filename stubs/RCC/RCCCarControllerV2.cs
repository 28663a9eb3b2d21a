// Stands in for the car controller of the vehicle-physics asset the game drives with. There are
// no wheels or physics here: the gas, brake and steer inputs move the car directly each frame.
using UnityEngine;

/// <summary>
/// Drives the car from its inputs: gas speeds it up, brake slows it down, steer turns it while it
/// moves. It stays still while paused or while its rigidbody is kinematic.
/// </summary>
public class RCCCarControllerV2 : MonoBehaviour
{
    /// <summary>
    /// The pedals and the wheel, 0 to 1 for gas and brake and -1 (left) to 1 (right) for steer.
    /// </summary>
    public float gasInput;
    public float brakeInput;
    public float steerInput;

    /// <summary>
    /// Speed in km/h.
    /// </summary>
    public float speed;
    public float maxSpeed = 80f;
    /// <summary>
    /// km/h gained per second at full gas and lost per second at full brake.
    /// </summary>
    public float acceleration = 10f;
    public float braking = 30f;
    /// <summary>
    /// Degrees turned per second at full steer.
    /// </summary>
    public float steerSpeed = 45f;

    public Rigidbody playerRigid;

    private bool paused;
    private float deceleration;

    public void Initialize()
    {
        playerRigid = GetComponent<Rigidbody>();
        speed = 0f;
    }

    /// <summary>
    /// How hard the car slowed down in the last frame, in g.
    /// </summary>
    public float brakeLevel()
    {
        return deceleration;
    }

    public void Pause()
    {
        paused = true;
    }

    public void ContinueFromPause()
    {
        paused = false;
    }

    /// <summary>
    /// Stops the car and holds it still.
    /// </summary>
    public void DisableRigidBody()
    {
        playerRigid.isKinematic = true;
        speed = 0f;
    }

    public void EnableRigidBody()
    {
        playerRigid.isKinematic = false;
    }

    void Update()
    {
        deceleration = 0f;
        if (paused || playerRigid.isKinematic)
        {
            return;
        }
        float oldSpeed = speed;
        speed = Mathf.Clamp(speed + (gasInput * acceleration - brakeInput * braking) * Time.deltaTime, 0f, maxSpeed);
        deceleration = (oldSpeed - speed) / 3.6f / Time.deltaTime / 9.81f;
        if (speed > 0f)
        {
            transform.Rotate(Vector3.up * (steerInput * steerSpeed * Time.deltaTime));
            transform.position += transform.forward * (speed / 3.6f * Time.deltaTime);
        }
    }
}
