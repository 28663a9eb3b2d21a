/*
 * Decides which groups of traffic lights are passable. Each group lists the groups it cancels out,
 * and activating a group marks those inactive. ResetActiveStateOfTrafficGroups writes Passable
 * true for active groups, then false for inactive ones, then lets every light refresh. Awake
 * gathers the lights and picks a random conflict-free start. After that, lights raise
 * TrafficLightCollisonEvent, which queues one of the light's groups, and once the switch timer has
 * run out Update rebuilds the active set from that queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Traffic
{
    public class TrafficLightHandler : MonoBehaviour
    {

        [SerializeField]
        private TrafficLightGroup[] allTrafficGroups;

        private float baseTimeTillTrafficLightsAreSwitched;
        /// <summary>
        /// While true, Update neither counts down nor switches, but every light still gets its
        /// LightUpdate.
        /// </summary>
        private bool pauseTrafficLightSwitch;

        [SerializeField]
        private float timeTillTrafficLightsAreSwitched = 3.0f;

        /// <summary>
        /// Groups requested by light collisions, in request order; earlier entries win conflicts in
        /// AddAdditionalTrafficLightgroups, and entries that are not activated stay queued.
        /// </summary>
        private List<TrafficLightGroup> nextTrafficLightGroups = new List<TrafficLightGroup>();
        private List<TrafficLightGroup> activeTrafficLightGroups;
        /// <summary>
        /// May hold the same group more than once, since each active group adds its whole cancel
        /// list.
        /// </summary>
        private List<TrafficLightGroup> inactiveTrafficLightGroup;
        private List<TrafficLight> allTrafficLights;

        public float TimeTillTrafficLightsAreSwitched
        {
            set { timeTillTrafficLightsAreSwitched = value; }
        }

        /// <summary>
        /// Awake runs before OnEnable on the same component, so the light list exists when OnEnable
        /// subscribes to the lights.
        /// </summary>
        void Awake()
        {
            if (allTrafficLights == null)
            {
                GetAllTrafficLights();
            }
            baseTimeTillTrafficLightsAreSwitched = timeTillTrafficLightsAreSwitched;
            RandomizeTrafficLights();
        }

        void GetAllTrafficLights()
        {
            if (allTrafficGroups == null)
                return;
            allTrafficLights = new List<TrafficLight>();
            for (int i = 0; i < allTrafficGroups.Length; i++)
            {
                TrafficLightGroup group = allTrafficGroups[i];
                TrafficLight[] allLightsInGroup = group.TheTrafficLightsOfThisGroup;
                for (int j = 0; j < allLightsInGroup.Length; j++)
                {
                    TrafficLight light = allLightsInGroup[j];
                    // A light shared by several groups is listed once, but AssignToGroup is called
                    // for every group it appears in.
                    if (!allTrafficLights.Contains(light))
                    {
                        allTrafficLights.Add(light);
                    }
                    light.AssignToGroup(group);
                }
            }
        }

        /// <summary>
        /// Makes traffic active at once and its canceled groups inactive, then fills in queued
        /// groups that do not conflict; the switch timer is not reset.
        /// </summary>
        public void ForceLightsPassable(TrafficLightGroup traffic)
        {
            ResetTrafficList();
            AddTrafficLightGroup(traffic);
            AddAdditionalTrafficLightgroups();
        }

        /// <summary>
        /// Marking traffic inactive keeps it from being taken from the queue in this rebuild, while
        /// the other queued groups that fit are activated.
        /// </summary>
        public void ForceLightsNotPassable(TrafficLightGroup traffic)
        {
            ResetTrafficList();
            inactiveTrafficLightGroup.Add(traffic);
            AddAdditionalTrafficLightgroups();
        }

        /// <summary>
        /// Picks groups in random order; each pick becomes active, and its canceled groups become
        /// inactive and leave the pool. Take groups A, B and C, where A cancels B and B cancels
        /// nothing. Picking A first makes A and C active and B inactive. Picking B first makes B,
        /// then A and C active, but A's list also marks B inactive, and inactive wins.
        /// </summary>
        void RandomizeTrafficLights()
        {
            List<TrafficLightGroup> trafficLightGroups = allTrafficGroups.ToList<TrafficLightGroup>();
            ResetTrafficList();
            int trafficLightGroupCount = trafficLightGroups.Count;
            while (trafficLightGroupCount > 0)
            {
                int randomIndex = Random.Range(0, trafficLightGroupCount);
                TrafficLightGroup trafficLightGroup = trafficLightGroups[randomIndex];
                activeTrafficLightGroups.Add(trafficLightGroup);
                trafficLightGroups.Remove(trafficLightGroup);
                trafficLightGroupCount -= 1;
                List<TrafficLightGroup> cancelsOutTheseTrafficGroups = trafficLightGroup.CancelsOutTheseTrafficGroups;
                int cancelsOutListLength = cancelsOutTheseTrafficGroups.Count;
                for (int i = 0; i < cancelsOutListLength; i++)
                {
                    TrafficLightGroup canceledOutTrafficLightGroup = cancelsOutTheseTrafficGroups[i];
                    if (canceledOutTrafficLightGroup != trafficLightGroup)
                    {
                        inactiveTrafficLightGroup.Add(canceledOutTrafficLightGroup);
                        trafficLightGroups.Remove(canceledOutTrafficLightGroup);
                        // Counted from the list, as the canceled group may have been removed
                        // already by an earlier group's cancel list.
                        trafficLightGroupCount = trafficLightGroups.Count;
                    }
                    else
                    {
                        // A group that lists itself is skipped here, so it is not marked inactive.
                        Debug.LogError("TrafficLightGroup " + trafficLightGroup + " includes itself as a canceled out traffic group.");
                    }
                }
            }
            ResetActiveStateOfTrafficGroups();
        }

        public void PauseCalculateNextTrafficGroups()
        {
            pauseTrafficLightSwitch = true;
        }

        public void UnPauseCalculateNextTrafficGroupsSwitch()
        {
            pauseTrafficLightSwitch = false;
        }

        void Update()
        {
            if (!pauseTrafficLightSwitch)
            {
                if (timeTillTrafficLightsAreSwitched > 0)
                {
                    timeTillTrafficLightsAreSwitched -= Time.deltaTime;
                }
                // When the timer has expired but nothing is queued, it stays at or below zero, and
                // the switch happens on the first frame a group is queued.
                if (timeTillTrafficLightsAreSwitched <= 0 &&
                    nextTrafficLightGroups.Count > 0)
                {
                    timeTillTrafficLightsAreSwitched = baseTimeTillTrafficLightsAreSwitched;
                    // Only queued groups can become active, and groups in neither new list keep
                    // their previous Passable value.
                    ResetTrafficList();
                    AddAdditionalTrafficLightgroups();
                }
            }
            int count = allTrafficLights.Count;
            for (int i = 0; i < count; i++)
            {
                allTrafficLights[i].LightUpdate();
            }

        }

        void AddAdditionalTrafficLightgroups()
        {
            int nextTrafficLightGroupsCount = nextTrafficLightGroups.Count;
            for (int i = 0; i < nextTrafficLightGroupsCount; i++)
            {
                TrafficLightGroup trafficLightGroup = nextTrafficLightGroups[i];
                // A queued group is activated when it is not already inactive and none of its
                // canceled groups is active. Activating it then makes its canceled groups inactive
                // for the entries after it.
                if (!inactiveTrafficLightGroup.Contains(trafficLightGroup))
                {
                    bool canPass = true;
                    List<TrafficLightGroup> cancelsOutTheseTrafficGroups = trafficLightGroup.CancelsOutTheseTrafficGroups;
                    int cancelsOutListLength = cancelsOutTheseTrafficGroups.Count;
                    for (int j = 0; j < cancelsOutListLength; j++)
                    {
                        TrafficLightGroup canceledOutTrafficLightGroup = cancelsOutTheseTrafficGroups[j];
                        if (activeTrafficLightGroups.Contains(canceledOutTrafficLightGroup))
                        {
                            canPass = false;
                            break;
                        }
                    }
                    if (canPass)
                    {
                        AddTrafficLightGroup(trafficLightGroup);
                    }
                }
            }
            // Activated groups leave the queue; the others wait for the next switch.
            for (int i = 0; i < activeTrafficLightGroups.Count; i++)
            {
                nextTrafficLightGroups.Remove(activeTrafficLightGroups[i]);
            }
            ResetActiveStateOfTrafficGroups();
        }
        void AddTrafficLightGroup(TrafficLightGroup theTrafficLightGroup)
        {
            activeTrafficLightGroups.Add(theTrafficLightGroup);
            List<TrafficLightGroup> cancelsOutTheseTrafficGroups = theTrafficLightGroup.CancelsOutTheseTrafficGroups;
            int cancelsOutListLength = cancelsOutTheseTrafficGroups.Count;
            for (int i = 0; i < cancelsOutListLength; i++)
            {
                TrafficLightGroup canceledOutTrafficLightGroup = cancelsOutTheseTrafficGroups[i];
                inactiveTrafficLightGroup.Add(canceledOutTrafficLightGroup);
            }
        }
        void ResetTrafficList()
        {
            activeTrafficLightGroups = new List<TrafficLightGroup>();
            inactiveTrafficLightGroup = new List<TrafficLightGroup>();
        }

        void ResetActiveStateOfTrafficGroups()
        {
            for (int i = 0; i < activeTrafficLightGroups.Count; i++)
            {
                activeTrafficLightGroups[i].Passable = true;
            }
            // The inactive loop runs second, so a group found in both lists ends up not passable.
            for (int i = 0; i < inactiveTrafficLightGroup.Count; i++)
            {
                inactiveTrafficLightGroup[i].Passable = false;
            }
            for (int i = 0; i < allTrafficLights.Count; i++)
            {
                allTrafficLights[i].CheckIfTurnedOn();
            }
        }

        void OnEnable()
        {
            if (allTrafficLights != null)
            { 
                for (var i = 0; i < allTrafficLights.Count; i++)
                {
                    allTrafficLights[i].TrafficLightCollisonEvent += HandleTrafficLightCollision;
                }
            }
        }

        void OnDisable()
        {
            if (allTrafficLights != null)
            {
                for (var i = 0; i < allTrafficLights.Count; i++)
                {
                    allTrafficLights[i].TrafficLightCollisonEvent -= HandleTrafficLightCollision;
                }
            }
        }

        void HandleTrafficLightCollision(Collider theCollider, TrafficLight theTrafficLight)
        {
            int cacheGroupCount = theTrafficLight.TheGroupsIBelongTo.Count;
            if (cacheGroupCount > 0)
            {
                // A light in several groups queues one of them at random. A light with no groups
                // is ignored, and a group that is already active or queued is not added twice.
                TrafficLightGroup group = theTrafficLight.TheGroupsIBelongTo[Random.Range(0, cacheGroupCount)];
                if(!activeTrafficLightGroups.Contains(group) && 
                    !nextTrafficLightGroups.Contains(group))
                {
                    nextTrafficLightGroups.Add(group);
                }
            }
        }
    }
}
