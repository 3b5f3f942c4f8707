/*
 * Enumerates animation kinds, from spell and attack to summon and guard.
 */
namespace RPG
{
	
	public enum AnimationType
	{
		Spell,
		Attack,
		Throw,
		Ranged,
		Contact,
		Launch,
		Custom,
		Summon,
		Guard,
	}
}
