using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// Traffic that follows waypoints: each reached waypoint leads on to one of its next
    /// waypoints, chosen at random, until one has none. The TrafficManager runs TrafficUpdate
    /// every frame.
    /// </summary>
    public class TrafficClass : MoveableClass
    {
        protected bool car;
        protected bool pedestrian;
        protected bool train;

        /// <summary>
        /// Moves only while set.
        /// </summary>
        protected bool move;

        protected TrafficManager theTrafficManager;

        public override void Initialize(WayPoint _startWayPoint, Transform _playerCar, TrafficManager _theTrafficManager)
        {
            base.Initialize(_startWayPoint, _playerCar, _theTrafficManager);
            theTrafficManager = _theTrafficManager;
            move = true;
        }

        public virtual void TrafficUpdate()
        {
            if (move)
            {
                Move();
            }
        }

        protected virtual void ResumeMoving()
        {
            move = true;
        }

        /// <summary>
        /// Called at a waypoint with no next waypoints; the traffic stops there.
        /// </summary>
        protected virtual void ReachedEnd()
        {
            move = false;
        }

        protected override void UpdatePoint()
        {
            WayPoint[] nextWayPoints = targetWayPoint.NextWayPoints;
            if (nextWayPoints.Length > 0)
            {
                targetWayPoint = nextWayPoints[Random.Range(0, nextWayPoints.Length)];
                RecalculateTrajectory();
            }
            else
            {
                ReachedEnd();
            }
        }
    }
}
