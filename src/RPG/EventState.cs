/*
 * Names the three states an event can be in.
 */
namespace RPG
{
	
	public enum EventState { Idle, Running, Terminated }
}
