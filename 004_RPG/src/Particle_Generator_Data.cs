using System.IO;
using RPG.Objects;

namespace RPG
{
    /// <summary>
    /// Describes an emitter: where particles start, their speed and angle, and how fast they are
    /// emitted.
    /// </summary>
    public sealed class Particle_Generator_Data : IBinarizable
    {
        public int id;
        public string name;
        public ParticleGeneratorType type;

        public Particle_Generator_Data()
        {
        }

        public Dist x, y;
        public Dist velocity_modulus;
        /// <summary>
        /// Angles are in radians.
        /// </summary>
        public Dist angle_rad;
        public Dist particleOutputRate;
        public void binary_write(BinaryWriter writer)
        {
        }

        public void binary_read(BinaryReader reader)
        {
        }
    }
}
