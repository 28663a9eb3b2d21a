using UnityEngine;

namespace Bus_UI
{
    /// <summary>
    /// If the button is clicked, the audioclip of the horn is played
    /// </summary>
    public class CarHornButton : OverrideButton
    {
        AudioSource audioSource;
    
        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        protected override void ButtonClick()
        {
            // The horn stays silent when sound effects are off or their volume is zero or less. No
            // base click sound is played here.
            if (Singleton<SaveScore>.Instance.SoundsEffectsOn == false || Singleton<SaveScore>.Instance.SoundEffectsVolume<= 0)
            {
                return;
            }
            // Without an AudioSource the click does nothing.
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }
    }
}
