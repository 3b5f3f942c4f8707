/*
 * Stores a colour as four float channels, red, green, blue and alpha. It writes and reads them as
 * four singles in that order, and the reading constructor must match binary_write.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace RPG
{
	[Serializable()]
	public sealed class MyColor
	{
		public float red;
		public float green;
		public float blue;
		public float alpha;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor(float red, float green, float blue, float alpha)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.alpha = alpha;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyColor(BinaryReader reader)
		{
			// Same channel order as binary_write: red, green, blue, alpha.
			red = reader.ReadSingle();
			green = reader.ReadSingle();
			blue = reader.ReadSingle();
			alpha = reader.ReadSingle();
		}

		public MyColor Clone{ [MethodImpl( MethodImplOptions.NoInlining )] get; }

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(red);
			writer.Write(green);
			writer.Write(blue);
			writer.Write(alpha);
		}
	}
}
