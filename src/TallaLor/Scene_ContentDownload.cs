/*
 * Shows a one-line progress window while a ContentUpdater downloads content into the game data
 * directory, then switches to Scene_ChangerLog. post_start creates the updater once. Each Update
 * advances it with next(), and UpdateWindows then watches its update_state: COMPLETED or
 * UPDATE_ERROR marks the window done, and only COMPLETED leaves the scene. A null updater from
 * create_downloader, or one equal to ContentUpdater.NONE, goes straight to the next scene.
 */
using Microsoft.Xna.Framework;
using RPG;


namespace TallaLor
{
	internal sealed class Scene_ContentDownload : Scene_StartupBase
	{
		private ContentUpdater content_updater;
		private Window_DownloadInfo window_info;

		public Scene_ContentDownload()
		{
		}

		public sealed override void start()
		{
			base.start();
			// The window is 480x32 and centred on the screen; for example, with w = 1280 and h =
			// 720 its rectangle is (400, 344, 480, 32).
			window_info = new Window_DownloadInfo(new Rectangle(w / 2 - 240, h / 2 - 16, 480, 32));
			all_windows.Add(window_info);
			FileLogger.Log("Scene_ContentDownload started - Updater: " + content_updater?.state);
			// When the updater equals NONE the scene moves on immediately.
			if (content_updater == ContentUpdater.NONE)
				GoToNextScene();
		}

		public sealed override void terminate()
		{
			base.terminate();
			if (window_info != null)
				window_info.Dispose();
			// The references are cleared after disposal, so the null checks in UpdateWindows and
			// UpdateLoadingStatus skip window work from then on.
			content_updater = null;
			window_info = null;
		}
		

		public sealed override void Update()
		{
			base.Update();
			if (content_updater == ContentUpdater.NONE)
				GoToNextScene();
			else
				content_updater?.next();
			UpdateWindows();
		}

		protected sealed override void UpdateLoadingStatus()
		{
			if (window_info != null)
			{
				window_info.update_info(content_updater.info_text);
			}
		}
		
		private static void GoToNextScene()
		{
			FileLogger.Log("Initializing Startup...");
			FileLogger.Log("Configuration.FirstBuild5_3_2 - " + Configuration.FirstBuild5_5_0);

			DebugLogger.Log("Step 2: Done content");
			// new_scene only names the next scene. While the updater stays NONE, Update calls this
			// on every frame and sets a fresh Scene_ChangerLog each time.
			Globals.new_scene = new Scene_ChangerLog();
		}

		private void UpdateWindows()
		{
			if (window_info != null)
				window_info.Update();
			// Nothing to follow before post_start has made the updater.
			if (content_updater == null)
				return;
			if (window_info == null || window_info.state_done)
			{
				FileLogger.Log($"ERROR: window_info - State done {window_info?.state_done}");
				return;
			}

			// Both COMPLETED and UPDATE_ERROR end the display, but only COMPLETED moves to the
			// next scene.
			if (content_updater.update_state == ContentUpdater.COMPLETED || content_updater.update_state == ContentUpdater.UPDATE_ERROR)
			{
				window_info.state_done = true;
				window_info.display_done();

				if (window_info.is_done())
				{
					if (content_updater.update_state == ContentUpdater.COMPLETED)
					{
						GoToNextScene();
					}
				}
			}
		}
		
		public sealed override void post_draw()
		{
		}
		
		public sealed override void post_start()
		{
			// The updater is created only once; if create_downloader returns null, the download is
			// skipped.
			if (content_updater == null)
			{
				var list = ContentUpdater.FolderList;
				
				var url = Constants.Network.ContentUpdaterUrl;

				string dir_download = GameData.game_data_dir;
				
				content_updater = ContentUpdater.create_downloader(url, dir_download, list);
				if (content_updater == null)
					GoToNextScene();
				else
					DebugLogger.Log("Post start ContentUpdater: " + content_updater.state + " , " + content_updater.update_state);
			}
		}
		private int t;
	}
}
