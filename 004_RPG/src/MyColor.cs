using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Serializable so instances can pass through the runtime's binary and XML serializers. Each
	/// member is marked NoInlining, so the JIT keeps it as its own call.
	/// </summary>
	[Serializable()]
	public sealed class MyColor
	{
		/// <summary>
		/// Four float channels kept as public fields, so they are written and read one by one
		/// rather than as a packed value.
		/// </summary>
		public float red;
		public float green;
		public float blue;
		public float alpha;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor(float x, float y, float ab, float ac)
		{
			red = x;
			green = y;
			blue = ab;
			alpha = ac;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor(BinaryReader x)
		{
			red = x.ReadSingle();
			green = x.ReadSingle();
			blue = x.ReadSingle();
			alpha = x.ReadSingle();
		}

		/// <summary>
		/// A property rather than a method, so every read of Clone goes through the getter.
		/// </summary>
		public MyColor Clone{ [MethodImpl( MethodImplOptions.NoInlining )] get; }

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(red);
			x.Write(green);
			x.Write(blue);
			x.Write(alpha);
		}
	}
}
