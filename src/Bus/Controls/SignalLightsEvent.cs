/*
 * Event carrying a signal light's kind and whether it was switched on or off.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus.Controls
{
    public class SignalLightsEvent : BaseEvent 
    {
        public SignalLightsEvent(bool state, SignalLight type)
        {
            this.State = state;
            this.SignalLightType = type;
        }
        public bool State { get; private set; }
        public SignalLight SignalLightType { get; private set; }
    }
}
