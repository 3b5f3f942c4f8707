/*
 * Keeps switches for texture data access and hue changes, plus per-texture caches used for hue
 * changes on the CPU. It also defines mat3, a fixed 3-by-3 float matrix whose nine arguments are
 * named by row and column.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RPG
{
    public static class ImageTools
    {
        private static mat3 M1 = new mat3(0.299f, 0.587f, 0.114f, 0.596f, -0.274f, -0.322f, 0.212f, -0.523f, 0.311f);
        private static mat3 M2 = new mat3(1, 0.956f, 0.621f, 1, -0.272f, -0.647f, 1, -1.107f, 1.705f);
        private static mat3 M3 = new mat3(0.213f, 0.715f, 0.072f, 0.213f, -0.374f, -0.213f, 0.213f, 0.112f, -0.786f);

        /// <summary>
        /// Both flags start true and can be set from outside to report whether the platform
        /// supports Texture2D GetData and SetData.
        /// </summary>
        public static bool isTextureGetDataSupported = true;

        public static bool isTextureSetDataSupported = true;
        public static bool isModifyHueSupported { get; }

        public static void ModifyHue_Cpu2( int hue , Texture2D texture , ref RenderTarget2D target )
        {
        }

        /// <summary>
        /// Both caches are keyed by texture and are static, so their entries live for the whole
        /// process.
        /// </summary>
        private static Dictionary<Texture2D, vec3[]> tex2HSVmap = new Dictionary<Texture2D, vec3[]>();

        private static Dictionary<Texture2D, Color[]> tex2emptydata = new Dictionary<Texture2D, Color[]>();
    }

    public struct mat3
    {
        public readonly float a11;
        public readonly float a12;
        public readonly float a13;
        public readonly float a21;
        public readonly float a22;
        public readonly float a23;
        public readonly float a31;
        public readonly float a32;
        public readonly float a33;

        public mat3( float a11 , float a12 , float a13 , float a21 , float a22 , float a23 , float a31 , float a32 , float a33 ) : this()
        {
        }
    }
}
