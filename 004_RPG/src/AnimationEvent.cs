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
			x.Write(keyname ?? "");
			x.Write(name ?? "");
			x.Write(startTime);
			x.Write(endTime);
			x.Write((int)type);
			x.Write((int)state);
			x.Write((int)startPosRelativeTo);
			x.Write((int)endPosRelativeTo);
			x.Write(startRot);
			x.Write(endRot);
			x.Write(animationIndex);
			x.Write(damageMultiplier);
			x.Write(targetIndex);
			RecordIO.WriteArray(x, zoom, x.Write);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			keyname = x.ReadString();
			name = x.ReadString();
			startTime = x.ReadSingle();
			endTime = x.ReadSingle();
			type = (EventType)x.ReadInt32();
			state = (EventState)x.ReadInt32();
			startPosRelativeTo = (RelativeTo)x.ReadInt32();
			endPosRelativeTo = (RelativeTo)x.ReadInt32();
			startRot = x.ReadSingle();
			endRot = x.ReadSingle();
			animationIndex = x.ReadInt32();
			damageMultiplier = x.ReadSingle();
			targetIndex = x.ReadInt32();
			zoom = RecordIO.ReadArray(x, r => r.ReadInt32());
		}
	}
}
