/*
 * A scene with no behaviour of its own: Update runs only the base update, it reports the NULL
 * scene and MENU screen types, and returnScene does nothing.
 */
using Microsoft.Xna.Framework.Graphics;


namespace TallaLor
{
    internal sealed class Scene_Null : Scene_Base
    {
		public Scene_Null()
		{

		}

        public sealed override void Update()
        {
			base.Update();
        }

        public sealed override Scene_Type scene_type
        {
            get
            {
                return Scene_Type.NULL;
            }
        }
    
		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.MENU;
			}
		}
	
		protected sealed override void returnScene()
		{

		}

    }
}
