/*
 * A traffic light that, while not passable, lights one of its renderer groups at a time and steps
 * to the next every timeTillNextLightGoesOn seconds, wrapping round. When it is passable, it turns
 * all of them off. lightsOn holds one flag per group, and UpdateLights copies each flag onto that
 * group's renderers. Traffic cars entering or leaving its trigger are told through
 * EnteredTrafficLight and LeftTrafficLight, so TrafficCar can stop for it.
 */
using UnityEngine;

namespace Traffic
{
    public class TrainTrafficLight : TrafficLight
    {

        private float baseTimeTillNextLightGoesOn = 0.5f;
        [SerializeField]
        private float timeTillNextLightGoesOn = 0.5f;

        /// <summary>
        /// Uses the nested TrafficLightGroup declared at the bottom of this class, a plain list of
        /// renderers, which hides the group type of the same name used by TrafficLightHandler.
        /// </summary>
        [SerializeField]
        private TrafficLightGroup[] lightGroups;

        private int lightLength;
        private int currentOn;
        private bool[] lightsOn;

        [SerializeField]
        private AudioClip bellSound;
        private int currentLight;

        protected override void Awake()
        {
            // lightsOn is sized before base.Awake, so any SwitchLights call reached from it finds
            // the array ready.
            lightLength = lightGroups.Length;
            lightsOn = new bool[lightLength];
            baseTimeTillNextLightGoesOn = timeTillNextLightGoesOn;
            base.Awake();
        }

        public override void LightUpdate()
        {
            base.LightUpdate();
            if (!passable) {
                // With two groups and 0.5 s, group 0 is lit first, group 1 after 0.5 s, and group
                // 0 again after 1 s.
                if (timeTillNextLightGoesOn > 0)
                {
                    timeTillNextLightGoesOn -= Time.deltaTime;
                    if (timeTillNextLightGoesOn <= 0)
                    {
                        timeTillNextLightGoesOn = baseTimeTillNextLightGoesOn;
                        SwitchLightsOn(1);
                        UpdateLights();
                    }
                }   
            }
        }

        protected override void SwitchPassable(bool newPassable)
        {
            if(newPassable)
            {
                // Restarting the timer when the light turns passable gives the next stop a full
                // interval before the lit group first moves.
                timeTillNextLightGoesOn = baseTimeTillNextLightGoesOn;
            }
            base.SwitchPassable(newPassable);
        }

        protected override void SwitchLights()
        {
            if (!passable)
            {
                if (lightLength > 0)
                {
                    // Stopping always starts from group 0; with no groups there is nothing to
                    // light.
                    currentOn = 0;
                    lightsOn[0] = true;
                    for (int i = 1; i < lightLength; i++)
                    {
                        lightsOn[i] = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < lightLength; i++)
                {
                    lightsOn[i] = false;
                }
            }
            UpdateLights();
        }

        /// <summary>
        /// Wraps the index both ways: one past the last group returns to 0, and below 0 goes to the
        /// last group.
        /// </summary>
        void SwitchLightsOn(int shift)
        {
            currentOn += shift;
            if (currentOn < 0)
            {
                currentOn = lightLength - 1;
            }
            if (currentOn >= lightLength)
            {
                currentOn = 0;
            }
            SwitchLightsOn();
        }

        void SwitchLightsOn()
        {
            for (int i = 0; i < lightLength; i++)
            {
                if (i == currentOn)
                {
                    lightsOn[i] = true;
                }
                else
                {
                    lightsOn[i] = false;
                }
            }
        }

        void UpdateLights()
        {
            for (int i = 0; i < lightLength; i++)
            {
                MeshRenderer[] renderers = lightGroups[i].Lights;
                int renderersLength = renderers.Length;
                for (int j = 0; j < renderersLength; j++)
                {
                    renderers[j].enabled = lightsOn[i];
                }
            }
        }

        public override void OnTriggerEnter(Collider other)
        {
            base.OnTriggerEnter(other);
            // GetComponentInParent also finds the car when the trigger touches one of its child
            // colliders.
            TrafficCar theTrafficCar = other.GetComponentInParent<TrafficCar>();
            if (theTrafficCar != null)
            {
                theTrafficCar.EnteredTrafficLight(this);
            }
        }

        public override void OnTriggerExit(Collider other)
        {
            base.OnTriggerExit(other);
            TrafficCar theTrafficCar = other.GetComponentInParent<TrafficCar>();
            if (theTrafficCar != null)
            {
                theTrafficCar.LeftTrafficLight(this);
            }
        }

        [System.Serializable]
        class TrafficLightGroup
        {
            [SerializeField]
            private MeshRenderer[] lights;

            public MeshRenderer[] Lights
            {
                get { return lights; }
            }
        }
    }
}
