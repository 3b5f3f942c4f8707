/*
 * Writes an emitter description to a binary stream and reads it back field by field. The order is
 * id, name and type, then five Dist values.
 */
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
            writer.Write(id);
            writer.Write(name ?? "");
            // The type is stored as its int value.
            writer.Write((int)type);
            x.binary_write(writer);
            y.binary_write(writer);
            velocity_modulus.binary_write(writer);
            angle_rad.binary_write(writer);
            particleOutputRate.binary_write(writer);
        }

        public void binary_read(BinaryReader reader)
        {
            id = reader.ReadInt32();
            name = reader.ReadString();
            // Casting the int back does not check it against the enum's named members.
            type = (ParticleGeneratorType)reader.ReadInt32();
            // All five Dists share one layout, so reading them out of order would silently swap
            // their values.
            x = new Dist(reader);
            y = new Dist(reader);
            velocity_modulus = new Dist(reader);
            angle_rad = new Dist(reader);
            particleOutputRate = new Dist(reader);
        }
    }
}
