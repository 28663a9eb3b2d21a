using UnityEngine;

/// <summary>
/// An arrow that points at its target every frame, showing the player the way to the next stop.
/// </summary>
public class DirectionalArrow : MonoBehaviour
{
    private Transform target;

    public Transform Target
    {
        get { return target; }
        set { target = value; }
    }

    public void TurnOn()
    {
        gameObject.SetActive(true);
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
