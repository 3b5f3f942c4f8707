/*
 * Writes a particle description to a binary stream and reads it back, with binary_read taking
 * fields in exactly the order binary_write puts them. Each Dist writes its own value, delta and
 * type, and the acceleration array goes through the RecordIO array helpers.
 */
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
            writer.Write(id);
            _life.binary_write(writer);
            // Each element writes itself through the lambda; ReadArray below must rebuild it with
            // the matching Dist reader.
            RecordIO.WriteArray(writer, _acceleration, e => e.binary_write(writer));
            _opacity.binary_write(writer);
            _opacity_velocity.binary_write(writer);
            // A null filename is written as an empty string, so after a round trip it reads back
            // as "" rather than null.
            writer.Write(filename ?? "");
            writer.Write(limit_y);
            writer.Write(icon_index);
            writer.Write(blend);
            writer.Write(name ?? "");
        }

        public void binary_read(BinaryReader reader)
        {
            id = reader.ReadInt32();
            // Each Dist takes 12 bytes: two floats and an int for its type.
            _life = new Dist(reader);
            _acceleration = RecordIO.ReadArray(reader, r => new Dist(r));
            _opacity = new Dist(reader);
            _opacity_velocity = new Dist(reader);
            filename = reader.ReadString();
            limit_y = reader.ReadInt32();
            icon_index = reader.ReadInt32();
            blend = reader.ReadInt32();
            name = reader.ReadString();
        }
    }
}
