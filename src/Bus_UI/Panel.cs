/*
 * Base for every screen. Visibility is the active state of a separate container object, which Show
 * and Hide toggle while leaving the panel's own GameObject active. Both return true only when they
 * actually changed the container's state.
 */
using UnityEngine;

namespace Bus_UI
{
    public class Panel : MonoBehaviour
    {
        #region BasicVariables
        [SerializeField]
        private TypeOfPanel myType;

        [SerializeField]
        private GameObject container;

        public TypeOfPanel MyType { get{ return myType; } }
        #endregion

        public bool IsVisable()
        {
            return container.activeSelf;
        }

        public virtual bool Show()
        {
            if (!container.activeSelf)
            {
                container.SetActive(true);
                return true;
            }

            return false;
        }

        public virtual bool Hide()
        {
            if (container.activeSelf)
            {
                container.SetActive(false);
                return true;
            }

            return false;
        }
    }
}
