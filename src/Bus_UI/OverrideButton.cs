using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Bus_UI
{
    /// <summary>
    /// The super class for gameobjects that need the button function but also custom events
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class OverrideButton : MonoBehaviour 
    {
        private Button theButton;

        protected virtual void OnEnable()
        {
            // Looked up on first use. RequireComponent ensures a Button exists.
            if (theButton == null)
            {
                theButton = gameObject.GetComponent<Button>();
            }
            // Added on every enable and removed on every disable, so only one listener is
            // registered while the object is active.
            theButton.onClick.AddListener(ButtonClick);
        }

        protected virtual void OnDisable()
        {
            if (theButton == null)
            {
                theButton = gameObject.GetComponent<Button>();
            }
            theButton.onClick.RemoveListener(ButtonClick);
        }

        /// <summary>
        /// Everything that needs to be done when the button is clicked.
        /// </summary>
        protected virtual void ButtonClick()
        {
            // Subclasses call base to keep the click sound. Overrides that skip it, like the horn,
            // play no click.
            Singleton<AudioManager>.Instance.PlayClickSound();
        }
    }	
}
