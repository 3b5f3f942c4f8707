/*
 * Creates a file through FileManager and saves the texture to it as a PNG at its full width and
 * height. The using block closes the stream afterwards.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

public static class XnaExtensions
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void SavePng(FileManager f, string png, Texture2D sprites)
	{
		using (var file = f.CreateFile(png))
			sprites.SaveAsPng(file, sprites.Width, sprites.Height);
	}
}
