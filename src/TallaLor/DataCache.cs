using System.Collections.Generic;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// Records looked up by id while the game runs: the animations that move routes play.
	/// </summary>
	internal static class DataCache
	{
		public static readonly AnimationTable Animations = new AnimationTable();

		internal sealed class AnimationTable
		{
			readonly Dictionary<int, Animation> animations = new Dictionary<int, Animation>();

			/// <summary>
			/// Null for an id that has no animation.
			/// </summary>
			public Animation this[int id]
			{
				get
				{
					Animation animation;
					animations.TryGetValue(id, out animation);
					return animation;
				}
				set { animations[id] = value; }
			}
		}
	}
}
