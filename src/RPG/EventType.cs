/*
 * Enumerates event step kinds: movement, weapon use, animations, damage, camera, targeting and
 * position recording.
 */
namespace RPG
{
	public enum EventType
	{
		Move,
		Stay,
		Return,
		EnableMirror,
		WeaponAttack,
		WeaponDisplay,
		WeaponThrow,
		Animation,
		Picture,
		DealDamage,
		FaceCamera,
		Shake,
		Jump,
		OnAllTargetParallel,
		OnAllTargetSerial,
		AnimationWave,
		AnimationExplosion,
		StartEvade,
		Trailing,
		RecPosition,
	}
}
