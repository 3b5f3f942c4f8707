/*
 * Holds a value, a spread and a distribution kind, and writes them to a binary stream and reads
 * them back in a fixed order: two floats, then an int.
 */
using System;
using System.IO;
using RPG.Objects;

namespace RPG
{
    public struct Dist : IBinarizable
    {
        public enum DistributionType : int { rectangular = 0, normal = 1 }

        public static Random rangen;

        public float value, delta;
        /// <summary>
        /// The two-argument constructor chains to this(), which zeroes every field, so it leaves
        /// type as rectangular (0).
        /// </summary>
        DistributionType type;

        public Dist(float value, float delta) : this()
        {
            this.value = value;
            this.delta = delta;
        }

        public Dist(float value, float delta, DistributionType type) : this(value, delta)
        {
            this.type = type;
        }

        public Dist(BinaryReader reader) : this()
        {
            binary_read(reader);
        }

        public void binary_write(BinaryWriter writer)
        {
            writer.Write(value);
            writer.Write(delta);
            writer.Write((int)type);
        }


        /// <summary>
        /// This reads in exactly the order binary_write writes. Any int read from the stream casts
        /// to the enum without a check, including one outside the two named values.
        /// </summary>
        public void binary_read(BinaryReader reader)
        {
            value = reader.ReadSingle();
            delta = reader.ReadSingle();
            type = (DistributionType)reader.ReadInt32();
        }
    }
}
