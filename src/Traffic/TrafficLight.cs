using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Events;

namespace Traffic
{
    /// <summary>
    /// A traffic light, passable while one of its groups is. Its trigger tells the traffic cars
    /// inside it about the light, reports every collider entering it, and rewards or penalises
    /// the player's car for leaving it on green or on red.
    /// </summary>
    public class TrafficLight : MonoBehaviour
    {
        /// <summary>
        /// The line traffic cars stop at while the light is red.
        /// </summary>
        [SerializeField]
        private Transform border;
        [SerializeField]
        private MeshRenderer[] greenLights = new MeshRenderer[0];
        [SerializeField]
        private MeshRenderer[] redLights = new MeshRenderer[0];

        protected bool passable;
        private List<TrafficLightGroup> theGroupsIBelongTo = new List<TrafficLightGroup>();

        /// <summary>
        /// Raised for every collider that enters the light's trigger.
        /// </summary>
        public event Action<Collider, TrafficLight> TrafficLightCollisonEvent;

        public bool Passable
        {
            get { return passable; }
        }

        public Transform Border
        {
            get { return border; }
        }

        public List<TrafficLightGroup> TheGroupsIBelongTo
        {
            get { return theGroupsIBelongTo; }
        }

        protected virtual void Awake()
        {
            SwitchLights();
        }

        public void AssignToGroup(TrafficLightGroup group)
        {
            theGroupsIBelongTo.Add(group);
        }

        /// <summary>
        /// Called every frame by the TrafficLightHandler.
        /// </summary>
        public virtual void LightUpdate()
        {
            CheckIfTurnedOn();
        }

        /// <summary>
        /// Makes the light passable when one of its groups is, and not passable otherwise.
        /// </summary>
        public void CheckIfTurnedOn()
        {
            bool newPassable = false;
            for (int i = 0; i < theGroupsIBelongTo.Count; i++)
            {
                if (theGroupsIBelongTo[i].Passable)
                {
                    newPassable = true;
                    break;
                }
            }
            if (newPassable != passable)
            {
                SwitchPassable(newPassable);
            }
        }

        protected virtual void SwitchPassable(bool newPassable)
        {
            passable = newPassable;
            SwitchLights();
        }

        /// <summary>
        /// Lights the green lamps while passable and the red ones otherwise.
        /// </summary>
        protected virtual void SwitchLights()
        {
            for (int i = 0; i < greenLights.Length; i++)
            {
                greenLights[i].enabled = passable;
            }
            for (int i = 0; i < redLights.Length; i++)
            {
                redLights[i].enabled = !passable;
            }
        }

        public virtual void OnTriggerEnter(Collider other)
        {
            if (TrafficLightCollisonEvent != null)
            {
                TrafficLightCollisonEvent(other, this);
            }
            TrafficCar theTrafficCar = other.GetComponentInParent<TrafficCar>();
            if (theTrafficCar != null)
            {
                theTrafficCar.EnteredTrafficLight(this);
            }
        }

        /// <summary>
        /// The player's car has gone through the light when it leaves the trigger, so waiting
        /// inside it for green is rewarded.
        /// </summary>
        public virtual void OnTriggerExit(Collider other)
        {
            TrafficCar theTrafficCar = other.GetComponentInParent<TrafficCar>();
            if (theTrafficCar != null)
            {
                theTrafficCar.LeftTrafficLight(this);
            }
            if (other.tag == "Player")
            {
                if (passable)
                {
                    EventSystem.Instance.Raise(new ThroughGreenLightEvent());
                }
                else
                {
                    EventSystem.Instance.Raise(new ThroughRedLightEvent());
                }
            }
        }
    }
}
