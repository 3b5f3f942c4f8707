/*
 * Particle generator built on a sprite and a distribution, both passed straight to the base; its
 * position_particle override changes nothing on the particle.
 */
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SsgLibrary;

namespace TallaLor
{
	internal sealed class Point_Particle_Generator : Particle_Generator_Base
	{
		public Point_Particle_Generator(Sprite s, RPG.Dist d) : base(s, d)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void position_particle(Particle_Sprite p)
		{

		}
	}
}
