using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
    /// <summary>
    /// This class controls the graphics of all particles. Particle_Engine.cs also works with this class to control proper
    /// movement among the particles.
    /// Extended from the Sprite class.
    /// </summary>

    internal sealed class Particle_Sprite : Sprite
    {
        /// <summary>
        /// Opacity that belongs to the particle itself. It is set through the write-only
        /// local_opacity property.
        /// </summary>
        private float _local_opacity;

        //Sets the opacity displayed in its class.   
        public float local_opacity { set { _local_opacity = value; } }

        /**
         * Holds the x and y values of where on the screen the graphic will be drawn.
         */
        public float[] coords = new float[2];

        /**
         * Holds the x and y values for acceleration in 2D movement for the particle.
         * 
         *  acceleration[0] = x
         *  acceleration[1] = y
         */
        public float[] acceleration = new float[2];

        /**
         * Holds the x and y values for determining how fast the particle will move.
         * These values are what add up and affect the coordinate values of the particle in order to make the particle 
         * move.
         */
        public float[] velocity = new float[2];

        /**
         * Holds the value for how fast or slow the opacity value should increment or decrement.
         * Used in the update function.
         */
        public float opacity_velocity = 0;

        /**
         * Holds a value for how much time the particle should display on the screen before fading away.
         */
        public float life;
        /// <summary>
        /// Y limit that is kept with each particle.
        /// </summary>
        public int limit_y;

        
        /// <summary>
        /// Constructor for the Particle_Sprite class that creates the graphic to be drawn. 
        /// </summary>
        /// <param name="template_str">
        /// Holds the graphic template from which were will create a graphic. 
        /// See the class Particle_Template to see what types of templates we can choose from.
        /// </param>
        public Particle_Sprite(int template_str)
        {
        }

        ///<summary>
        /// Constructor for the Particle_Sprite class that creates the graphic to be drawn.
        /// This constructor is almost identical to the previous one. However, the difference is that we aren't specifically
        /// choosing if we want to create the graphic from one of the templates. We can also choose our own graphic from a
        /// a file path.
        /// </summary>
        /// <param name="template_str">
        /// Holds the path to the file where the graphic for the particle will come from.
        /// </param>
        public Particle_Sprite(string template_str)
        {
        }

        /// <summary>
        /// This function adds to the x and y coordinates of the particle graphic along with adjusting its opacity level
        /// based on what the graphics current coordinates are and how far the particle system has progressed. This function
        /// is basically what makes the particle move and decrease in opacity while doing so.
        /// </summary>
        public sealed override void update()
        {
        }
    }
}
