/*
 * Moves a transform at movementSpeed toward a target: the Bezier point when one is set, otherwise
 * the target waypoint. It also turns the transform gradually to face that target. Initialize must
 * run first, because it caches the transform that Move writes to and restores the speed saved on
 * the first call. Move recomputes the path from the current position on each call and lets
 * subclasses pick the next target through UpdatePoint when within 0.1 units.
 */
using UnityEngine;

namespace Traffic {
    public class MoveableClass : MonoBehaviour {

        [SerializeField]
        protected float movementSpeed = 0;
        [SerializeField]
        private float rotationSpeed = 0;

        protected WayPoint startWayPoint;
        protected Vector3 startPosition;

        protected WayPoint targetWayPoint;
        protected float journeyLength;

        protected WayPointManager.Line currentLine;


        protected BezierPoint targetBezier;
        protected Vector3 targetPosition;

        protected Transform myTransform;

        /// <summary>
        /// Infinity only until the first Initialize copies movementSpeed into it.
        /// </summary>
        protected float baseMovementSpeed = Mathf.Infinity;

        protected bool firstInitialize = true;

        public WayPoint StartWayPoint
        {
            get { return startWayPoint; }
        }

        public WayPoint TargetWayPoint
        {
            get { return targetWayPoint; }
        }

        public virtual void Initialize(WayPoint _startWayPoint, Transform _playerCar, TrafficManager _theTrafficManager)
        {
            startWayPoint = _startWayPoint;
            targetWayPoint = _startWayPoint;
            if (firstInitialize)
            {
                firstInitialize = false;
                baseMovementSpeed = movementSpeed;
            }
            else
            {
                movementSpeed = baseMovementSpeed;
            }
            myTransform = transform;
        }

        protected virtual void Move()
        {
            Move(Time.deltaTime);
        }

        protected virtual void Move(float timeMoved)
        {
            // The start, target and length used below come from this call; UpdatePoint changes
            // them only if an override recomputes them.
            RecalculateTrajectory();
            if(journeyLength < 0.1f)
            {
                UpdatePoint();
            }
            // Each call advances movementSpeed * timeMoved units, with Lerp clamping at the
            // target. For example, speed 5, 0.02 s and 10 units give 0.01, a 0.1 unit step.
            float fracJourney = (movementSpeed * timeMoved) / journeyLength;
            myTransform.position = Vector3.Lerp(startPosition, targetPosition, fracJourney);
            Vector3 dir = (targetPosition - myTransform.position);

            if (dir != Vector3.zero)
            {
                Quaternion rotation = Quaternion.LookRotation(dir);
                // Rotation uses the frame's deltaTime even when timeMoved differs.
                float lerpSpeed = rotationSpeed * Time.deltaTime;
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rotation, lerpSpeed);
            }
        }

        protected virtual void UpdatePoint()
        {

        }

        protected void CalculateTargetPosition()
        {
            if (targetBezier != null)
            {
                targetPosition = targetBezier.myPosition;
            }else if(targetWayPoint != null)
            {
                targetPosition = targetWayPoint.transform.position;
            }else
            {
                // After this error, targetPosition keeps its previous value.
                Debug.LogError("Both the targetbezier and the targetposition is null");
            }
        }

        protected void RecalculateTrajectory()
        {
            startPosition = transform.position;
            CalculateTargetPosition();
            journeyLength = Vector3.Distance(startPosition, targetPosition);
        }
    }
}
