/*
 * Two particle generator kinds with fixed values, Point 0 and Null 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace RPG
{
	public enum ParticleGeneratorType
	{
		Point = 0, Null = 1,
	}
}
