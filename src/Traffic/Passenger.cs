/*
 * Walks a passenger along a list of world points, either from outside to a vehicle seat
 * (WalkToBus) or out along exit nodes (WalkOutBus). Each walk builds the list, sets moving and
 * starts the Walk animation. AnimatedPersonUpdate then runs the base animation step, moves toward
 * the first point, and drops that point when it is close. Walking in ends with SitDown and walking
 * out ends with the object deactivated; both walks need MySeat set and at least one node.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Traffic {
    [RequireComponent(typeof(Animation))]
    public class Passenger : AnimatedPerson {
        [SerializeField]
        private float movementSpeed = 2;
        [SerializeField]
        private float rotationSpeed = 2;

        /// <summary>
        /// Holds world positions copied when a walk starts, so the points do not follow a vehicle
        /// that moves afterward.
        /// </summary>
        private List<Vector3> path;
        private bool walksOut;

        public override void AnimatedPersonUpdate()
        {
            base.AnimatedPersonUpdate();
            if (moving)
            {
                if (walksOut)
                {
                    Vector3 target = path[0];
                    float fracJourney = movementSpeed / 2f * Time.deltaTime / Vector3.Distance(transform.position, target);
                    transform.position = Vector3.Lerp(transform.position, target, fracJourney);

                    Vector3 direction = target - transform.position;
                    if (direction != Vector3.zero)
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(direction);
                        float lerpSpeed = rotationSpeed * Time.deltaTime;
                        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, lerpSpeed);
                    }
                    // The fraction is the step over the remaining distance, so 0.95 or more means
                    // the point is within about one step. Walking out halves the speed: speed 2
                    // becomes 1, and at 0.02 s the step is 0.02, so the point is dropped within
                    // about 0.021 units.
                    if (fracJourney >= 0.95f)
                    {
                        path.RemoveAt(0);
                        if (path.Count == 0)
                        {
                            moving = false;
                            gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    Vector3 target = path[0];
                    float fracJourney = GetFracJourney(movementSpeed,target);
                    transform.position = Vector3.Lerp(transform.position, target, fracJourney);

                    Vector3 direction = target - transform.position;
                    if (direction != Vector3.zero)
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(direction);
                        float lerpSpeed = rotationSpeed * Time.deltaTime;
                        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, lerpSpeed);
                    }
                    if (fracJourney >= 0.95f)
                    {
                        path.RemoveAt(0);
                        if (path.Count == 0)
                        {
                            // SitDown parents the passenger to the seat, starts the sit-down clip
                            // and clears moving, which ends this walk.
                            SitDown(true);
                        }
                    }
                }
            }
        }

        float GetFracJourney(float speed, Vector3 endPosition)
        {
            return speed * Time.deltaTime / Vector3.Distance(transform.position, endPosition);
        }

        public void WalkOutBus(Transform[] nodes)
        {
            walksOut = true;
            if(carType == CarType.Taxi)
            {
                // In a taxi the passenger starts at the first exit node, which makes the first
                // path point that node's own position.
                transform.position = nodes[0].position;
            }
            path = new List<Vector3>();
            Transform lastNode = nodes[0];
            // The first point is the current position moved along the first node's forward axis
            // until it is level with that node, so the passenger lines up beside the node before
            // walking to it. For an unscaled node at the origin facing +z and a passenger at (3,
            // 0, 5), local z is 5 and the point is (3, 0, 0).
            Vector3 localPosition = lastNode.InverseTransformPoint(transform.position);
            Vector3 localForwardVector = transform.position - lastNode.forward * localPosition.z;
            path.Add(localForwardVector);
            for (int i = 0; i < nodes.Length; i++)
            {
                path.Add(nodes[i].position);
            }
            lastNode = nodes[nodes.Length - 1];
            localPosition = lastNode.InverseTransformPoint(mySeat.placeToSit.position);
            localForwardVector = lastNode.position + lastNode.forward * localPosition.z;
            moving = true;
            SwitchAnimation(Behaviour.Walk);
        }

        public void WalkToBus(Transform[] nodes)
        {
            walksOut = false;
            // The car type comes from Constants.CURRENT_CAR_TYPE on each call and decides below
            // whether the path continues to the seat.
            SwitchCarType(Constants.CURRENT_CAR_TYPE);
            path = new List<Vector3>();
            Transform lastNode = nodes[0];
            Vector3 localPosition = lastNode.InverseTransformPoint(transform.position);
            Vector3 localForwardVector = transform.position - lastNode.forward * localPosition.z;
            path.Add(localForwardVector);
            for (int i = 0; i < nodes.Length; i++)
            {
                path.Add(nodes[i].position);
            }
            lastNode = nodes[nodes.Length - 1];
            localPosition = lastNode.InverseTransformPoint(mySeat.placeToSit.position);
            localForwardVector = lastNode.position + lastNode.forward * localPosition.z;
            // A bus route gets two more points after the last node: the point on that node's
            // forward line level with the seat, then the seat itself. A taxi route ends at the
            // last node, where SitDown hides a non-driver.
            switch (carType)
            {
                case CarType.Taxi:
                    break;
                case CarType.Bus:
                    path.Add(localForwardVector);
                    path.Add(mySeat.placeToSit.position);
                    break;
            }
            moving = true;
            SwitchAnimation(Behaviour.Walk);
        }        
    }
}
