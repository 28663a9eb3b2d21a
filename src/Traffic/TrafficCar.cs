/*
 * Controls a traffic car's speed on top of its base movement. Every baseTimetillNextRaycast
 * seconds, a ray along the car's heading sets the inherited move flag and may sound the horn.
 * Traffic lights report entry and exit, so the car keeps a list of the lights it is inside. While
 * any of them is not passable, the target speed becomes zero with a braking rate that stops the
 * car at the light's border, and movementSpeed eases toward the target before base.TrafficUpdate
 * moves the car.
 */
using WelbeVel.Events;
using UnityEngine;
using System.Collections.Generic;

namespace Traffic {
	public class TrafficCar : TrafficClass {
		
		private List<TrafficLight> currentTrafficLights = new List<TrafficLight>();
		private TrafficLight currentStoppingForTrafficLight;
		private bool stoppingForLight;

		[SerializeField]
		private AudioClip hornSound;
		private AudioSource myAudioSource;

		[SerializeField]
		private float chanceOfHornSound = 0.5f;

		/// <summary>
		/// Counts down to the next obstacle check; it is reset to baseTimetillNextRaycast after
		/// each check and in Initialize.
		/// </summary>
		private float timeTillNextRayCast = 1f;
		private float baseTimetillNextRaycast = 1f;

		private float targetSpeed;
		/// <summary>
		/// Rate in units per second per second, used both to slow down and to speed up; braking
		/// overwrites it and releasing the light restores the saved base value.
		/// </summary>
		private float speedIncreasePerSecond = 25;
		private float baseSpeedIncreasePerSecond = Mathf.Infinity;

		private Rigidbody myRigidBody;

		public override void Initialize (WayPoint _startWayPoint, Transform _playerCar, TrafficManager _theTrafficManager)
		{
			// Read before the base call, so the flag is seen as it was on entry.
			if (firstInitialize) {
				baseSpeedIncreasePerSecond = speedIncreasePerSecond;
			} else {
				speedIncreasePerSecond = baseSpeedIncreasePerSecond;
			}
			base.Initialize (_startWayPoint, _playerCar, _theTrafficManager);
			car = true;
			pedestrian = false;
			train = false;
			targetSpeed = movementSpeed;
			stoppingForLight = false;
			currentStoppingForTrafficLight = null;
			currentTrafficLights.Clear ();
			timeTillNextRayCast = baseTimetillNextRaycast;
			// Zeroing the velocity keeps physics motion left from an earlier run out of the new
			// one.
			myRigidBody = GetComponent<Rigidbody>();
			if(myRigidBody != null)
			{
				myRigidBody.velocity = Vector3.zero;
			}
		}

		public override void TrafficUpdate ()
		{
			if(timeTillNextRayCast > 0)
			{
				timeTillNextRayCast -= Time.deltaTime;
				if(timeTillNextRayCast <= 0)
				{
					timeTillNextRayCast = baseTimetillNextRaycast;
					CheckForObstacles();
				}
			}

			bool stopForLight = false;
			int currentTrafficLightsCount = currentTrafficLights.Count;
			// The first non-passable light in the list decides the stop.
			for(int i = 0 ; i < currentTrafficLightsCount ; i++){
				TrafficLight light = currentTrafficLights[i];
				if(!light.Passable){
					if(currentStoppingForTrafficLight != light){
						currentStoppingForTrafficLight = light;
					}
					stopForLight = true;
					break;
				}
			}

			if(!stopForLight){
				if(stoppingForLight)
				{
					stoppingForLight = false;
					currentStoppingForTrafficLight = null;
					// Leaving the stop restores cruising speed and the base rate, so the car
					// accelerates back at the configured rate.
					targetSpeed = baseMovementSpeed;
					speedIncreasePerSecond = baseSpeedIncreasePerSecond;
				}
			}else{
				if(!stoppingForLight)
				{
					stoppingForLight = true;
					targetSpeed = 0f;
					if(currentStoppingForTrafficLight.Border != null)
					{
						// Deceleration is the speed divided by the time to reach the border at half
						// the speed, the average while braking. For example, at speed 10 and 5 units
						// away it is 10 per second, which stops the car in 1 s, at the border. A
						// distance of zero gives an infinite rate, which means an immediate stop.
						speedIncreasePerSecond = movementSpeed / 
						(Vector3.Distance(myTransform.position,currentStoppingForTrafficLight.Border.position) / (movementSpeed * 0.5f));
					}
				}
			}

			// Speed moves toward targetSpeed without overshoot. For example, at 10 toward 0 with
			// rate 10 and 0.1 s it becomes 9, and a step past the target is clamped to it.
			if(movementSpeed > targetSpeed)
			{
				movementSpeed -= speedIncreasePerSecond * Time.deltaTime;
				if(movementSpeed < targetSpeed)
				{
					movementSpeed = targetSpeed;
				}
			}else if(movementSpeed < targetSpeed)
			{
				movementSpeed += speedIncreasePerSecond * Time.deltaTime;
				if(movementSpeed > targetSpeed)
				{
					movementSpeed = targetSpeed;
				}
			}

			base.TrafficUpdate();
		}

		bool CheckForObstacles()
		{
			bool objectInFront = false;
			RaycastHit hit;
			int carsLayerMask = 16896;
			// The ray starts one unit above the car and reaches as far as movementSpeed, so at
			// speed 10 it checks 10 units ahead, only on the layers in the mask.
			if (Physics.Raycast (myTransform.position + Vector3.up, myTransform.forward, out hit, movementSpeed, carsLayerMask)) {
				objectInFront = true;
				// Honks only when not already waiting at a light, with chance chanceOfHornSound;
				// the AudioSource is created on first use and reused afterward.
				if(!stoppingForLight && hornSound != null){
					float hornRand = Random.Range(0.0f,1.0f);
					if(hornRand <= chanceOfHornSound)
					{
						if(myAudioSource == null)
						{
							myAudioSource = gameObject.AddComponent<AudioSource>();
							myAudioSource.clip = hornSound;
						}
						Singleton<AudioManager>.Instance.PlaySound(myAudioSource, AudioManager.TypeOfSound.SoundEffect, Random.Range(0.95f,1.05f), 1f);
					}
				}
			}
			// ResumeMoving runs only on the change from blocked to clear.
			if(!move && !objectInFront)
			{
				ResumeMoving();
			}
			move = !objectInFront;
			return objectInFront;
		}

		public void EnteredTrafficLight(TrafficLight theTrafficLight){
			// Duplicates are ignored, so a single LeftTrafficLight call removes the light.
			if(!currentTrafficLights.Contains(theTrafficLight)){
				currentTrafficLights.Add(theTrafficLight);
			}
		}

		public void LeftTrafficLight(TrafficLight theTrafficLight){
			currentTrafficLights.Remove(theTrafficLight);
			
		}


		protected override void ReachedEnd ()
		{
			base.ReachedEnd ();
			if(theTrafficManager != null)
			{
				theTrafficManager.RemoveTraffic(this,null);
			}
		}

		void OnCollisionEnter(Collision collision){
			if(collision.collider.tag == "Player"){
				if(move)
				{
                    EventSystem.Instance.Raise(new CausedTrafficAccident());

				}
				move = false;
				// Pushes the next obstacle check about 27.8 hours away (100000 s), so no check
				// sets move back to true. The event is raised only if the car was moving, which
				// keeps repeated contact from raising it again.
				timeTillNextRayCast = 100000f;
			}
		}
	}
}
