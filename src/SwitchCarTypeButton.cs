/*
 * On click, stores its car type in the global current car type before raising the switch event.
 * Listeners that read the global therefore already see the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Events;

public class SwitchCarTypeButton : MonoBehaviour
{

    private Button btn;
    public CarType CarType;

    private void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(onClick);
    }

    private void onClick()
    {
        Constants.CURRENT_CAR_TYPE = CarType;
        EventSystem.Instance.Raise(new CarTypeSwitchEvent(CarType));
    }
}
