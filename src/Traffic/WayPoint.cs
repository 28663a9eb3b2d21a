using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// A point traffic drives to; from here it goes on to one of the next waypoints.
    /// </summary>
    public class WayPoint : MonoBehaviour
    {
        [SerializeField]
        private WayPoint[] nextWayPoints = new WayPoint[0];

        public WayPoint[] NextWayPoints
        {
            get { return nextWayPoints; }
        }
    }
}
