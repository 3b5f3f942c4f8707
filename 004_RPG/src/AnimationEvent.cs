using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.CompilerServices;


namespace RPG
{
	[Serializable()]
	public sealed class AnimationEvent : IBinarizable
	{
		public string keyname;
		public string name;
		public float startTime;
		public float endTime;
		/// <summary>
		/// EventType, EventState and RelativeTo are enums. Changing their member values alters
		/// stored data.
		/// </summary>
		public EventType type;
		public EventState state;
		public RelativeTo startPosRelativeTo;
		public RelativeTo endPosRelativeTo;
		public float startRot;
		public float endRot;
		public int animationIndex;
		public float damageMultiplier;
		public int targetIndex;
		/// <summary>
		/// An int array. It can be null or empty, and both must survive a write and read.
		/// </summary>
		public int[] zoom;

		/// <summary>
		/// The constructor takes two Vector3 positions, but the class has no Vector3 fields. Only
		/// the values stored in fields persist.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent(string x, float y, float ab, EventType ac, RelativeTo ad, RelativeTo ae, Vector3 af, Vector3 ag, float ah, float ai, int aj, float ak, int al, int[] am)
		{
		}

		/// <summary>
		/// The copy constructor takes another AnimationEvent. The zoom array is a reference, so
		/// sharing versus copying it matters.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent(AnimationEvent x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}
	}
}
