/*
 * Plays legacy Animation clips for a person according to a Behaviour state, picking a random clip
 * from the serialized array for that state. When a state has no clips, SwitchAnimation falls back
 * along a fixed chain: RunPanic to Run, Run and WalkPanic to Walk, SitDown to Sit, Sit to Idle,
 * and Idle and Walk to stopping. The chain has no loop, so the recursion always ends. Awake caches
 * the array lengths and the Animation component, and no switch has any effect until that has
 * happened. AnimatedPersonUpdate is not a Unity message, so it runs only when called; it moves on
 * to nextBehaviour once the current clip has stopped.
 */
using UnityEngine;

namespace Traffic
{
    public class AnimatedPerson : MonoBehaviour, IAnimateBehaviour
    {

        [SerializeField]
        private AnimationClip[] idleAnimations;
        /// <summary>
        /// Each ...Length field caches its array's length in Awake; a zero length is what sends
        /// SwitchAnimation to that state's fallback.
        /// </summary>
        private int idleAnimationLength;

        [SerializeField]
        private AnimationClip[] walkAnimations;
        private int walkAnimationLength;

        [SerializeField]
        private AnimationClip[] walkPanicAnimations;
        private int walkPanicAnimationLength;

        [SerializeField]
        private AnimationClip[] runAnimations;
        private int runAnimationLength;

        [SerializeField]
        private AnimationClip[] runPanicAnimations;
        private int runPanicAnimationLength;

        [SerializeField]
        private AnimationClip[] sitDownAnimations;
        private int sitDownAnimationLength;

        [SerializeField]
        private AnimationClip[] sitAnimations;
        private int sitAnimationLength;

        protected PlayerVariables.PassengerSeat mySeat;

        /// <summary>
        /// Passenger moves the person only while this is true; SitDown and SetToIdle clear it.
        /// </summary>
        protected bool moving;
        protected bool alreadySitting;

        /// <summary>
        /// Decides in SitDown whether a seated non-driver is hidden, and it also shapes Passenger's
        /// path.
        /// </summary>
        protected CarType carType;

        protected Animation thisAnimation;

        public Behaviour nextBehaviour = Behaviour.Idle;
        protected Behaviour currentBehaviour;

        public PlayerVariables.PassengerSeat MySeat
        {
            get { return mySeat; }
            set { mySeat = value; }
        }


        /// <summary>
        /// Acts only when the state changes, so asking for the current state again neither restarts
        /// nor rerolls the clip. It also sets nextBehaviour to the new state, so the next
        /// AnimatedPersonUpdate does not switch again. After a fallback, currentBehaviour holds the
        /// fallback state: Run with no run clips leaves it at Walk, or at NoBehaviour if the walk
        /// clips are empty too.
        /// </summary>
        public void SwitchAnimation(Behaviour newBehaviour)
        {
            if (currentBehaviour != newBehaviour)
            {
                currentBehaviour = newBehaviour;
                nextBehaviour = currentBehaviour;
                SwitchAnimation();
            }
        }

        public void SwitchAnimation()
        {
            if (thisAnimation == null)
                return;
            AnimationClip newClip = null;
            switch (currentBehaviour)
            {
                case Behaviour.NoBehaviour:
                    thisAnimation.Stop();
                    break;
                case Behaviour.Idle:
                    if (idleAnimationLength > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so the index runs
                        // from 0 to Length - 1.
                        newClip = idleAnimations[UnityEngine.Random.Range(0, idleAnimationLength)];
                    }
                    else
                    {
                        // The fallback call stops the animation, so nothing plays.
                        SwitchAnimation(Behaviour.NoBehaviour);
                    }
                    break;
                case Behaviour.Walk:
                    if (walkAnimationLength > 0)
                    {
                        newClip = walkAnimations[UnityEngine.Random.Range(0, walkAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.NoBehaviour);
                    }
                    break;
                case Behaviour.WalkPanic:
                    if (walkPanicAnimationLength > 0)
                    {
                        newClip = walkPanicAnimations[UnityEngine.Random.Range(0, walkPanicAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.Walk);
                    }
                    break;
                case Behaviour.Run:
                    if (runAnimationLength > 0)
                    {
                        newClip = runAnimations[UnityEngine.Random.Range(0, runAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.Walk);
                    }
                    break;
                case Behaviour.RunPanic:
                    if (runPanicAnimationLength > 0)
                    {
                        newClip = runPanicAnimations[UnityEngine.Random.Range(0, runPanicAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.Run);
                    }
                    break;
                case Behaviour.SitDown:
                    if (sitDownAnimationLength > 0)
                    {
                        newClip = sitDownAnimations[UnityEngine.Random.Range(0, sitDownAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.Sit);
                    }
                    break;
                case Behaviour.Sit:
                    if (sitAnimationLength > 0)
                    {
                        newClip = sitAnimations[UnityEngine.Random.Range(0, sitAnimationLength)];
                    }
                    else
                    {
                        SwitchAnimation(Behaviour.Idle);
                    }
                    break;
            }
            // The recursive fallbacks above may already have started a clip. When this level found
            // no clip, that fallback playback is left playing.
            if (thisAnimation != null)
            {
                if (newClip != null)
                {
                    // Assigning clip sets the default clip, which the argument-less Play then
                    // starts from its beginning.
                    thisAnimation.Stop();
                    thisAnimation.clip = newClip;
                    thisAnimation.Play();
                }
            }
        }

        /// <summary>
        /// Lengths are cached once, so clips beyond the cached counts are never picked.
        /// </summary>
        protected virtual void Awake()
        {
            idleAnimationLength = idleAnimations.Length;
            walkAnimationLength = walkAnimations.Length;
            walkPanicAnimationLength = walkPanicAnimations.Length;
            runAnimationLength = runAnimations.Length;
            runPanicAnimationLength = runPanicAnimations.Length;
            sitDownAnimationLength = sitDownAnimations.Length;
            sitAnimationLength = sitAnimations.Length;
            thisAnimation = gameObject.GetComponent<Animation>();
        }

        /// <summary>
        /// When a clip has finished, this switches to a queued behaviour. If none is queued, Play
        /// restarts the current default clip, so a clip without looping repeats the same choice
        /// instead of rolling a new random one.
        /// </summary>
        public virtual void AnimatedPersonUpdate()
        {
            if (thisAnimation == null)
            {
                thisAnimation = gameObject.GetComponent<Animation>();
            }
            if (!thisAnimation.isPlaying)
            {
                if (nextBehaviour != currentBehaviour)
                {
                    SwitchAnimation(nextBehaviour);
                }
                thisAnimation.Play();
            }
        }

        public void SwitchCarType(CarType carType)
        {
            this.carType = carType;
        }

        /// <summary>
        /// firstSitDown true plays the sit-down clip once and then Sit; false goes straight to Sit.
        /// </summary>
        public void SitDown(bool firstSitDown)
        {
            if (!alreadySitting)
            {
                alreadySitting = true;
                if (mySeat != null)
                {
                    // Without a seat the person keeps its current parent, and the zeroing below
                    // snaps it to that parent's origin.
                    transform.parent = mySeat.placeToSit;
                }
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                if (firstSitDown)
                {
                    SwitchAnimation(Behaviour.SitDown);
                    // Must follow the switch, because SwitchAnimation sets nextBehaviour to
                    // SitDown; overriding it makes AnimatedPersonUpdate move to Sit once the
                    // sit-down clip ends.
                    nextBehaviour = Behaviour.Sit;
                }
                else
                {
                    SwitchAnimation(Behaviour.Sit);
                }
                moving = false;
                // In a taxi every seated person whose name lacks "Driver" is deactivated, so only
                // the driver stays visible; on a bus all of them remain shown.
                switch (carType)
                {
                    case CarType.Taxi:
                        if (!gameObject.name.Contains("Driver"))
                        {
                            gameObject.SetActive(false);
                        }
                        break;
                    case CarType.Bus:
                        break;
                }
                
            }
        }

        public void SetToIdle()
        {
            SwitchAnimation(Behaviour.Idle);
            moving = false;
        }
    }
}
