using UnityEngine;

namespace Bus_UI
{
    /// <summary>
    /// A popup shown over the panels; like a Panel, it is visible while its container object is
    /// active.
    /// </summary>
    public class PopUp : MonoBehaviour
    {
        [SerializeField]
        private TypeOfPopup myType;

        [SerializeField]
        private GameObject container;

        public TypeOfPopup MyType { get { return myType; } }

        public void SetShown(bool shown)
        {
            UtilityFunctions.ChangeActiveState(container, shown);
        }
    }
}
