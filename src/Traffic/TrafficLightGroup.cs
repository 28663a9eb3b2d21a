using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// Traffic lights that turn green and red together. The groups it cancels out are never
    /// passable at the same time as it.
    /// </summary>
    public class TrafficLightGroup : MonoBehaviour
    {
        [SerializeField]
        private TrafficLight[] theTrafficLightsOfThisGroup = new TrafficLight[0];
        [SerializeField]
        private List<TrafficLightGroup> cancelsOutTheseTrafficGroups = new List<TrafficLightGroup>();

        private bool passable;

        public TrafficLight[] TheTrafficLightsOfThisGroup
        {
            get { return theTrafficLightsOfThisGroup; }
        }

        public List<TrafficLightGroup> CancelsOutTheseTrafficGroups
        {
            get { return cancelsOutTheseTrafficGroups; }
        }

        public bool Passable
        {
            get { return passable; }
            set { passable = value; }
        }
    }
}
