/*
 * Holds one timed animation event and writes or reads it as a fixed binary record. The fields give
 * its name, start and end time, event type and state, start and end rotation, an animation index,
 * a damage multiplier, a target index and a zoom array. binary_write emits them in one fixed order
 * and binary_read consumes them in that same order. Any field added or moved must be changed in
 * both methods, or every later read goes out of step.
 */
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
		public EventType type;
		public EventState state;
		public RelativeTo startPosRelativeTo;
		public RelativeTo endPosRelativeTo;
		public float startRot;
		public float endRot;
		public int animationIndex;
		public float damageMultiplier;
		public int targetIndex;
		public int[] zoom;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent(string name, float startTime, float endTime, EventType type, RelativeTo startPosRelativeTo, RelativeTo endPosRelativeTo, Vector3 startPos, Vector3 endPos, float startRot, float endRot, int animationIndex, float damageMultiplier, int targetIndex, int[] zoom)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent(AnimationEvent other)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public AnimationEvent()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			// Null strings are written as "", so a round trip returns "" rather than null.
			writer.Write(keyname ?? "");
			writer.Write(name ?? "");
			writer.Write(startTime);
			writer.Write(endTime);
			// Each enum is stored as its int32 value; reading casts the int back without checking
			// it, so a value with no named member still loads.
			writer.Write((int)type);
			writer.Write((int)state);
			writer.Write((int)startPosRelativeTo);
			writer.Write((int)endPosRelativeTo);
			writer.Write(startRot);
			writer.Write(endRot);
			writer.Write(animationIndex);
			writer.Write(damageMultiplier);
			writer.Write(targetIndex);
			// The zoom array goes last through RecordIO, one int32 per element, matching the
			// ReadArray call at the end of binary_read.
			RecordIO.WriteArray(writer, zoom, writer.Write);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			keyname = reader.ReadString();
			name = reader.ReadString();
			startTime = reader.ReadSingle();
			endTime = reader.ReadSingle();
			type = (EventType)reader.ReadInt32();
			state = (EventState)reader.ReadInt32();
			startPosRelativeTo = (RelativeTo)reader.ReadInt32();
			endPosRelativeTo = (RelativeTo)reader.ReadInt32();
			startRot = reader.ReadSingle();
			endRot = reader.ReadSingle();
			animationIndex = reader.ReadInt32();
			damageMultiplier = reader.ReadSingle();
			targetIndex = reader.ReadInt32();
			zoom = RecordIO.ReadArray(reader, r => r.ReadInt32());
		}
	}
}
