using System.IO;
using RPG.Objects;

namespace RPG
{
    /// <summary>
    /// Describes one particle: lifetime, acceleration, fade rates and the image to draw.
    /// </summary>
    public sealed class Particle_Data : IBinarizable
    {
        public int id;
        public Dist _life;
        /// <summary>
        /// One Dist per axis of acceleration.
        /// </summary>
        public Dist[] _acceleration;
        public Dist _opacity, _opacity_velocity;
        public string filename;
        public int limit_y, icon_index, blend;
        public string name;

        public Particle_Data()
        {
        }

        public void binary_write(BinaryWriter writer)
        {
        }

        public void binary_read(BinaryReader reader)
        {
        }
    }
}
