using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RPG;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    /// <summary>
    /// Spawns particles around a parent sprite. Subclasses choose the placement in
    /// position_particle.
    /// </summary>
    abstract class Particle_Generator_Base
    {
        public Sprite parent;
        /// <summary>
        /// Identifiers that let remove_generator(Sprite, object) pick out one of several generators
        /// on the same sprite.
        /// </summary>
        public List<object> tags;
        /// <summary>
        /// Stored as a float so that fractional spawn amounts can build up from frame to frame.
        /// </summary>
        private float particle_count;
        /// <summary>
        /// Called when needed to position/init the particle
        /// </summary>
        /// <param name="p"></param>
        abstract protected void position_particle(Particle_Sprite p);

        /// <summary>
        /// Constructor.  Adds the objects to the particle engine if its initialized.
        /// </summary>
        public Particle_Generator_Base(Sprite s, Dist d)
        {
        }

        public void dispose()
        {
        }

        /// <summary>
        /// Set an additional template to create a different type of particle
        /// </summary>
        /// <param name="template"></param>
        public void addTemplate(Particle_Data template)
        {

        }
        /// <summary>
        /// Update spawns and moves the particle
        /// </summary>
        public void update()
        {

        }
        /// <summary>
        /// Shared setup applied to a new particle, before or alongside the subclass's
        /// position_particle.
        /// </summary>
        protected void setup_particle(Particle_Sprite p)
        {
        }
    }
}
