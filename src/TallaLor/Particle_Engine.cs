using System.Collections.Generic;
using RPG;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    /// <summary>
    /// This is the core class for managing particle systems
    /// </summary>
    public static class Particle_Engine
    {
        #region properties
        /// <summary>
        /// Shared by every scene because the class is static. Particles stay here until clear() is
        /// called.
        /// </summary>
        internal static System.Collections.Generic.List<Particle_Sprite> particles = new System.Collections.Generic.List<Particle_Sprite>();
        internal static List<Particle_Generator_Base> generators = new List<Particle_Generator_Base>();
        internal static Spriteset_Map spriteset;
        /// <summary>
        /// Tracks whether init_engine() has run. The generator constructor only registers with the
        /// engine after initialization.
        /// </summary>
        private static bool initialized = false;
        #endregion

        /// <summary>
        /// Public field that the write-only limit_particle property sets.
        /// </summary>
        public static bool _limit_particle = false;
        public static bool limit_particle { set { _limit_particle = value; } }

        /// <summary>
        /// Function to Initialize the particle engine.  Must be called at start of the game.
        /// </summary>
        public static void init_engine()
        {
        }

        /// <summary>
        /// This function is called when the map is refreshed
        /// </summary>
        public static void refresh()
        {
        }

        /// <summary>
        /// This function is called every frame to update the location of the particles
        /// </summary>
        internal static void update()
        {
        }

        /// <summary>
        /// Function to add particles to the particle array.
        /// </summary>
        /// <param name="p">The Particle_Emitter to add to the array.</param>
        internal static void add_particle(Particle_Sprite p)
        {
        }

        /// <summary>
        /// This function must be called before the engine can be removed.
        /// </summary>
        public static void clear()
        {
        }

        /// <summary>
        /// Registers a generator so the engine's update drives it.
        /// </summary>
        internal static void add_generator(Particle_Generator_Base p)
        {
        }
        /// <summary>
        /// Overloads that look up generators by the sprite they are attached to. The second also
        /// matches on a tag.
        /// </summary>
        internal static void remove_generator(Sprite p)
        {
        }
        internal static void remove_generator(Sprite p, object tag)
        {
        }
    }
}
