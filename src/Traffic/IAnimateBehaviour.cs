namespace Traffic
{
    // interface for the script that deals to animations associated with a behaviour
	public interface IAnimateBehaviour
    {
		void SwitchAnimation(Behaviour newBehaviour);	// called when the behaviour has changed
		/// <summary>
		/// Restarts or refreshes the current animation without a behaviour change.
		/// </summary>
		void SwitchAnimation();	// call when the same behaviour is reused, ie. continuous walking reaching a different waypoint
	}
}
