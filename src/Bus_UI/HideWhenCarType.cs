/*
 * Each time it is enabled, deactivates its own game object if the global current car type equals
 * the CarType set on this component.
 */
using UnityEngine;

namespace Bus_UI
{
    public class HideWhenCarType : MonoBehaviour
    {
        public CarType CarType;
        
        private void OnEnable()
        {
            if (Constants.CURRENT_CAR_TYPE == CarType)
            {
                ChangeState(gameObject,false);
            }
        }
        private void ChangeState(GameObject go, bool state)
        {
            go.SetActive(state);
        }
    }
}
