/*
 * Bundles the graphics device, its manager, a sprite batch and the content manager so they can be
 * passed around together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RPG
{
    public sealed class GameServices
    {
        public GraphicsDevice GraphicsDevice;
        public GraphicsDeviceManager graphics;
        public object spriteBatch;
        public ContentManager contentManager;
    }
}
