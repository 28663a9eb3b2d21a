/*
 * Drives one settings button whose look comes from on, off and extra layouts. At Start it loads
 * the saved value for its setting type, either into the bool settingsActive or, for the control
 * scheme, into the integer settingsState, and paints the button to match. A click on a bool
 * setting updates and repaints it and raises a settings event. A click on the control scheme
 * cycles three states and writes the new state to the saved score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Bus_UI
{   
    public class SettingsButton : OverrideButton
    {
        /// <summary>
        /// Colour and caption applied together to the button image and text for one state.
        /// </summary>
        [Serializable]
        public class SettingsButtonLayOut
        {
            public Color buttonColor;
            public string buttonText;
        }

        [SerializeField] private SettingsButtonLayOut onLayOut;
        [SerializeField] private SettingsButtonLayOut offLayOut;
        [SerializeField] private SettingsButtonLayOut extraLayOut;

        [SerializeField] private Image buttonImage;
        [SerializeField] private Text buttonText;
        [SerializeField] private TypeOfSettings theTypeOfSettings;
        [SerializeField] private SetToActivity setSettingsToThisActivity;
        /// <summary>
        /// Used only by CONTROLSCHEME: 0 shows the on layout, 1 the off layout and 2 the extra
        /// layout.
        /// </summary>
        [SerializeField] private int settingsState;
        /// <summary>
        /// For MUSIC, SOUND_EFFECTS and HIGH_QUALITY, Start overwrites this default with the saved
        /// value.
        /// </summary>
        [SerializeField] private bool settingsActive = true;

        void Start()
        {
            switch (theTypeOfSettings)
            {
                case TypeOfSettings.MUSIC:
                    settingsActive = Singleton<SaveScore>.Instance.MusicOn ;
                    break;
                case TypeOfSettings.SOUND_EFFECTS:
                    settingsActive = Singleton<SaveScore>.Instance.SoundsEffectsOn ;
                    break;
                case TypeOfSettings.HIGH_QUALITY:
                    settingsActive = Singleton<SaveScore>.Instance.QualityHigh ;
                    break;
                case TypeOfSettings.CONTROLSCHEME:
                    settingsState = Singleton<SaveScore>.Instance.ControlSettings ;
                    break;
            }
                                                                
            if (theTypeOfSettings != TypeOfSettings.CONTROLSCHEME)
            {
                ChangeButton(settingsActive);
            }
            else
            {
                ChangeButton();
            }
        }

        protected override void ButtonClick()
        {
            base.ButtonClick();
            
            if (theTypeOfSettings != TypeOfSettings.CONTROLSCHEME)
            {
                // settingsActive is passed by reference so the utility can change it from the
                // configured activity before the repaint and the event.
                UtilityFunctions.SetActivityToBool(setSettingsToThisActivity, ref settingsActive);
                ChangeButton(settingsActive);
                WelbeVel.Events.EventSystem.Instance.Raise(new SettingsEvent(setSettingsToThisActivity, theTypeOfSettings));
            }
            else
            {
                // Cycles 0 to 1 to 2 and back: from 2 the increment gives 3, which resets to 0.
                settingsState++;
                if (settingsState > 2) settingsState = 0;
                ChangeButton();
                
                Singleton<SaveScore>.Instance.ControlSettings = settingsState;
            }
        }

        /// <summary>
        /// Used when the buttons turns off/on after clicking
        /// </summary>
        /// <param name="_activity"></param>
        void ChangeButton(bool _activity)
        {
            settingsActive = _activity;

            if (settingsActive == true)
            {
                buttonImage.color = onLayOut.buttonColor;
                buttonText.text = onLayOut.buttonText;
            }
            else
            {
                buttonImage.color = offLayOut.buttonColor;
                buttonText.text = offLayOut.buttonText;
            }
        }

        /// <summary>
        /// Used when teh settingsState is changed
        /// </summary>
        void ChangeButton()
        {
            // A state outside 0 to 2, such as an unexpected saved value, matches no branch and
            // leaves the button as it was.
            if(settingsState == 0)
            {
                buttonImage.color = onLayOut.buttonColor;
                buttonText.text = onLayOut.buttonText;
            }
            else if(settingsState == 1)
            {
                buttonImage.color = offLayOut.buttonColor;
                buttonText.text = offLayOut.buttonText;
            }
            else if(settingsState == 2)
            {
                buttonImage.color = extraLayOut.buttonColor;
                buttonText.text = extraLayOut.buttonText;
            }
        }
    }   
}
