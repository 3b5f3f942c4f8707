/*
 * Choices for what a position or target is taken relative to.
 */
namespace RPG
{
	public enum RelativeTo
	{
		Absolute,
		Hero,
		Target,
		Party,
		TargetParty,
		EveryBody,
	}
}
