using UnityEngine;
using UnityEngine.UI;

namespace Bus_UI
{
    /// <summary>
    /// Makes the image blink between 2 colors
    /// </summary>
    public class BlinkingButton : OverrideButton
    {
        [SerializeField] private Image[] buttonImages;
        [SerializeField] private float timeTillBlink = 0.5f;

        [SerializeField] private Color colorOn;
        [SerializeField] private Color colorOff;

        bool buttonOn;
        float baseTimeTillBlink;

        private bool initialized;
        private bool blinking;
        
        protected override void OnEnable ()
        {
            base.OnEnable();
            // Initialize runs only on the first enable, so baseTimeTillBlink keeps the inspector
            // interval and not a partly counted-down value.
            if(initialized == false)
            {
                Initialize();
            }
            
            TurnBlinkingOn();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            TurnBlinkingOff();
        }

        /// <summary>
        /// A couple of local varables have to be set the first time
        /// </summary>
        private void Initialize()
        {
            // This is the value every blink cycle resets to, captured before Update starts
            // decrementing timeTillBlink.
            baseTimeTillBlink = timeTillBlink;
            initialized = true;
            
            buttonOn = false;

            ChangeButton();
        }

        /// <summary>
        /// Start up the blinking
        /// </summary>
        public void TurnBlinkingOn()
        {
            blinking = true;
            // Restarts the countdown from the full interval, for example 0.5 seconds.
            timeTillBlink = baseTimeTillBlink;
        }
        
        /// <summary>
        /// When the button is clicked, the blinking stopt
        /// </summary>
        protected override void ButtonClick()
        {
            TurnBlinkingOff();
        }
        /// <summary>
        /// Off switch to start or stop the blinking
        /// </summary>
        public void TurnBlinkingOff()
        {
            // Only stops the countdown; the images keep whichever color they had last.
            blinking = false;
        }

        /// <summary>
        /// Change the imagecolor every x Seconds
        /// </summary>
        void Update () 
	    {
		    // With an interval of zero or less the countdown never runs, and the images stay at
		    // colorOff.
		    if(blinking == true && timeTillBlink > 0f)
		    {
                timeTillBlink-= Time.deltaTime;
			    
                if(timeTillBlink <= 0f)
                {
                    // With 0.5 seconds the color flips every half second, so one on/off cycle
                    // takes about one second.
                    timeTillBlink = baseTimeTillBlink;

                    buttonOn = !buttonOn;
                    
                    ChangeButton();
                }
            }		
	    }
        
        /// <summary>
        /// Up to a certain amount of images the color is updated on and off
        /// </summary>
        void ChangeButton()
        {
            foreach (Image _buttonImage in buttonImages)
            {
                // Empty slots in the array are skipped.
                if (_buttonImage != null)
                {
                    if (buttonOn) _buttonImage.color = colorOn;
                    else _buttonImage.color = colorOff;
                }
            }
        } 
    }   
}
