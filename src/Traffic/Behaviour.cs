/*
 * Behaviour states; NoBehaviour is 0, so an unset Behaviour field reads NoBehaviour.
 */
namespace Traffic
{
    public enum Behaviour
    {
		NoBehaviour, Idle, Walk, WalkPanic, Run, RunPanic, SitDown, Sit
	}
}
