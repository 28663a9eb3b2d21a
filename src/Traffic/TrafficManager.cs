using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Events;

namespace Traffic
{
    /// <summary>
    /// Starts each traffic car at its waypoint and runs the traffic every frame until it is taken
    /// off, except while the game is paused.
    /// </summary>
    public class TrafficManager : MonoBehaviour
    {
        /// <summary>
        /// The traffic, each starting at the waypoint of the same index in startWayPoints.
        /// </summary>
        [SerializeField]
        private TrafficClass[] theTraffic = new TrafficClass[0];
        [SerializeField]
        private WayPoint[] startWayPoints = new WayPoint[0];

        private Transform playerCar;
        private List<TrafficClass> activeTraffic = new List<TrafficClass>();
        private bool pause;

        public Transform PlayerCar
        {
            get { return playerCar; }
            set { playerCar = value; }
        }

        private void OnEnable()
        {
            EventSystem.Instance.AddListener<Bus_UI.PauseEvent>(HandlePauseEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<Bus_UI.PauseEvent>(HandlePauseEvent);
        }

        private void HandlePauseEvent(Bus_UI.PauseEvent e)
        {
            UtilityFunctions.SetActivityToBool(e.SetPauseToActivity, ref pause);
        }

        void Start()
        {
            for (int i = 0; i < theTraffic.Length; i++)
            {
                StartTraffic(theTraffic[i], startWayPoints[i]);
            }
        }

        void StartTraffic(TrafficClass traffic, WayPoint startWayPoint)
        {
            traffic.transform.position = startWayPoint.transform.position;
            traffic.transform.rotation = startWayPoint.transform.rotation;
            traffic.Initialize(startWayPoint, playerCar, this);
            activeTraffic.Add(traffic);
        }

        /// <summary>
        /// Runs backwards so traffic taken off during its update does not skip another.
        /// </summary>
        void Update()
        {
            if (pause)
            {
                return;
            }
            for (int i = activeTraffic.Count - 1; i >= 0; i--)
            {
                activeTraffic[i].TrafficUpdate();
            }
        }

        /// <summary>
        /// Takes the traffic off and hides it, or, given a waypoint, starts it again there.
        /// </summary>
        public void RemoveTraffic(TrafficClass traffic, WayPoint restartWayPoint)
        {
            activeTraffic.Remove(traffic);
            if (restartWayPoint != null)
            {
                StartTraffic(traffic, restartWayPoint);
            }
            else
            {
                traffic.gameObject.SetActive(false);
            }
        }
    }
}
