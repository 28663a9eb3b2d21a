using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The driving controls on screen: one of the control sets, as chosen in the settings, and the
/// door button, which can only be used at a stop.
/// </summary>
public class ControllsUIHandler : MonoBehaviour
{
    /// <summary>
    /// One set of controls for each value of SaveScore.ControlSettings (0 to 2).
    /// </summary>
    [SerializeField]
    private GameObject[] controlSets;
    [SerializeField]
    private Button doorButton;

    /// <summary>
    /// Shows the control set chosen in the settings for the car and hides the others. The
    /// controls hold the car's gas, brake and steer inputs.
    /// </summary>
    public void SetGuiControllsForCar(RCCCarControllerV2 carController)
    {
        int controlSettings = Singleton<SaveScore>.Instance.ControlSettings;
        for (int i = 0; i < controlSets.Length; i++)
        {
            controlSets[i].SetActive(i == controlSettings);
        }
    }

    public void SwitchEnabledStateButton(bool enabledState)
    {
        doorButton.interactable = enabledState;
    }
}
