/*
 * Lists three touch control modes: on-screen, two-finger and one-finger.
 */
namespace RPG
{
	public enum TouchMode
	{
		OnScreen,
		TwoFingers,
		OneFinger,
	}
}
