namespace TallaLor
{
	/// <summary>
	/// The last start-up step, after the content download and the change log: the start-up screens
	/// are closed and the title comes up.
	/// </summary>
	internal sealed class StartupUpdateSystem : Scene_StartupBase
	{
		public sealed override void Update()
		{
			base.Update();
			Globals.clear_stack();
			Globals.new_scene = new Scene_Title();
		}
	}
}
