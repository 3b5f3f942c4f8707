// Jobs 10 (save and load, locally and through the save service), 14 (credits), 18 (achievements)
// and 19 (push channel registration), through the game's own code.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameKit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SsgLibrary;
using TallaLor;
using UIKit;
using WindowsAzure.Messaging;
using Xunit;

/// <summary>
/// The "Game" collection shares one GameFixture and runs these tests one at a time, since all of
/// them change the static Globals.
/// </summary>
[Collection("Game")]
public sealed class SaveTests : IDisposable
{
	readonly GameFixture game;
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own empty folder as the
	/// save service's store.
	/// </summary>
	readonly string cloud = Path.Combine(Path.GetTempPath(), "ssg-" + Guid.NewGuid().ToString("N"));
	const int SLOT = 7;

	public SaveTests(GameFixture game)
	{
		this.game = game;
		// The store folder is set before start_new_game, so each test begins from a new game's
		// state with its own store.
		SsgLibraryAPI.StoreFolder = cloud;
		LoadSaveUtilities.start_new_game();
	}

	public void Dispose()
	{
		// The notes the saves queued ("Game Saved") are not left to the tests after these.
		for (int i = 0; i < 4; i++)
		{
			Messages_Manager.Update();
			Messages_Manager.TerminateMessage();
		}
		// These globals are read by the save-service tests, and they are reset so that a signed-in
		// state or a chosen slot does not leak into the next test.
		UserAccountInfo.UserLogged = false;
		HBTemp.selected_saveslot = 0;
		HBTemp.last_web_save_date = null;
		if (Directory.Exists(cloud))
			Directory.Delete(cloud, true);
		// Removes the saves that match the unlimited-save product's name pattern in the saves
		// folder.
		foreach (string f in Directory.GetFiles(Paths.SAVES, IAPManager.pids.UNLIMITED_SAVE + "-*"))
			File.Delete(f);
		// Empties the storage folder of SLOT, which the file-screen tests fill.
		foreach (string f in Directory.GetFiles(Storage_RPG.storage_name(SLOT)))
			File.Delete(f);
	}

	/// <summary>
	/// Gold, variable 5 and switch 7 are written here and checked by AssertState, so a load that
	/// restores all three proves the values came from the file.
	/// </summary>
	static void SetState(int gold, int variable, bool sw)
	{
		Globals.game_party.gold = gold;
		Globals.game_variables[5] = variable;
		Globals.game_switches[7] = sw;
	}

	static void AssertState(int gold, int variable, bool sw)
	{
		Assert.Equal(gold, Globals.game_party.gold);
		Assert.Equal(variable, Globals.game_variables[5]);
		Assert.Equal(sw, Globals.game_switches[7]);
	}

	[Fact]
	public void FileScreen_SavesIntoSlotWithSummary_AndLoadsTheNewestBack()
	{
		SetState(123, 42, true);
		Globals.game_temp.last_file_index = SLOT;
		// The true argument opens the screen for saving; once determine_savefile has saved, it
		// leaves the screen, which the NotSame check shows.
		var saving = new Scene_File(true, FromScene.Pause);
		Globals.scene_stack_push(saving);
		saving.determine_savefile();
		Assert.NotSame(saving, Globals.scene);
		// The slot's summary records the name of the first actor in the party.
		Assert.Equal(Globals.game_actors[Globals.game_party.actors[0]].name, GameData.get_data(SLOT, "").charname);

		SetState(0, 0, false);
		Globals.new_scene = new Scene_File(false, FromScene.Title);
		// A single frame is enough for the pending new_scene to become Globals.scene.
		game.Frames(1);
		var loading = (Scene_File)Globals.scene;
		// The load screen opens with its cursor on last_file_index, the slot that was just saved.
		Assert.Equal(SLOT, loading.selected_window_index);
		loading.determine_savefile();
		AssertState(123, 42, true);
		// One more frame is needed before the map scene replaces the file screen.
		game.Frames(1);
		Assert.IsType<Scene_Map>(Globals.scene);
	}

	[Fact]
	public void FileScreen_TheCursorIsSeenOnASavedSlot()
	{
		Globals.game_temp.last_file_index = SLOT;
		var saving = new Scene_File(true, FromScene.Pause);
		Globals.scene_stack_push(saving);
		saving.determine_savefile();
		// a dark skin whose cursor tile alone is red
		var skin = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 256, 128);
		// For pixel i, x is i % 256 and y is i / 256, so only the 32 by 32 block with x from 64 to
		// 95 and y from 32 to 63 is red; for example, i = 40 * 256 + 70 gives x 70 and y 40, which
		// is red.
		skin.SetData(Enumerable.Range(0, 256 * 128).Select(i => i % 256 / 32 == 2 && i / 256 / 32 == 1 ? Color.Red : Color.Black).ToArray());
		// The windowskin is static and shared, so it is kept here and put back in the finally
		// block.
		Texture2D shared = Window.windowskin;
		Window.windowskin = skin;
		try
		{
			Globals.new_scene = new Scene_File(false, FromScene.Title);
			game.Frames(20);
			// Exactly one save window may have a non-empty cursor rectangle, and that must be the
			// window of the saved slot.
			Window_SaveFile chosen = Globals.scene.all_windows.OfType<Window_SaveFile>().Single(s => !s.cursor_rect.is_empty);
			Assert.True(chosen.file_exist);
			int w;
			Color[] px = WindowDrawTests.Screen(out w);
			// the cursor's red over the slot's dark tile and its lines
			Assert.True(Enumerable.Range(chosen.y, chosen.height).Sum(y => Enumerable.Range(chosen.x, chosen.width).Count(x => px[y * w + x].R > px[y * w + x].G + 20)) > chosen.width, "no cursor on the saved slot");
		}
		finally
		{
			Window.windowskin = shared;
			// Queues the title, so the tests that follow do not start on this file screen.
			Globals.new_scene = new Scene_Title();
			skin.Dispose();
		}
	}

	[Fact]
	public void Load_OfADamagedFile_KeepsTheGame_AndShowsTheError()
	{
		SetState(8, 8, true);
		string file = LoadSaveUtilities.local_save_file;
		// Text that is not a save must fail to load, leave the state as it was and put an error
		// into the message texts.
		File.WriteAllText(file, "not a save");
		LoadSaveUtilities.load(file);
		AssertState(8, 8, true);
		Assert.NotEmpty(Globals.game_message.texts);
	}

	[Fact]
	public void Load_BringsBackTheMap_ThePlayersPlaceAndVehicle_AndSelfSwitches()
	{
		int map = Globals.game_map._map_id;
		var key = new SelfSwitchKey { mapId = map, eventId = 1, character = 'A' };
		Globals.game_self_switches.setData(key, true);
		Globals.game_player.moveto(3, 4);
		Globals.game_player.vehicle_type = 1;
		string file = LoadSaveUtilities.local_save_file;
		LoadSaveUtilities.save(file);

		Globals.game_self_switches.setData(key, false);
		// Switching to another map (2 if the save was on map 1, otherwise 1) means the load has to
		// bring the saved map back.
		Globals.game_map.setup(map == 1 ? 2 : 1);
		Globals.game_player.moveto(1, 1);
		Globals.game_player.vehicle_type = 0;
		LoadSaveUtilities.load(file);
		Assert.Equal(map, Globals.game_map._map_id);
		Assert.Equal(new[] { 3, 4, 1 }, new[] { Globals.game_player.x, Globals.game_player.y, Globals.game_player.vehicle_type });
		Assert.True(Globals.game_self_switches._data.ContainsKey(key));
	}

	[Fact]
	public void GameSlot_TheSlotAskedIsLoadedAndDeleted_NotTheSelectedOne()
	{
		// Slot 1 is saved first and slot 0 last, so the selected slot ends up as 0 and the load of
		// slot 1 must not fall back to it.
		foreach (int slot in new[] { 1, 0 })
		{
			HBTemp.selected_saveslot = slot;
			SetState(10 + slot, slot, true);
			LoadSaveUtilities.save(LoadSaveUtilities.local_save_file);
		}
		LoadSaveUtilities.load_game_slot(1);
		AssertState(11, 1, true);

		HBTemp.selected_saveslot = 0;
		string kept = LoadSaveUtilities.local_save_file;
		// Slot 0 stays selected while slot 1 is deleted; slot 0's file must survive, and slot 1's
		// must be gone.
		LoadSaveUtilities.delete_game_slot(1);
		Assert.True(File.Exists(kept));
		HBTemp.selected_saveslot = 1;
		Assert.False(File.Exists(LoadSaveUtilities.local_save_file));
	}

	[Fact]
	public void Continue_WithASaveDateButNoSaveFile_AsksToStartANewOne()
	{
		// A save date is recorded for slot 0, but no file exists for it.
		HBTemp.local_save_date[0] = new SaveBlobParams(0, 100, DateTime.UtcNow);
		try
		{
			Messages_Manager.TerminateMessage();
			LoadSaveUtilities.continue_loading();
			Messages_Manager.Update();
			// The question offers two choices.
			Assert.Equal(2, Globals.game_message.choices.Length);
		}
		finally
		{
			HBTemp.local_save_date[0] = null;
		}
	}

	[Fact]
	public void SaveService_NotSignedIn_NothingIsAwaited()
	{
		// Without a signed-in user, refreshing the save time leaves nothing waiting.
		LoadSaveUtilities.refresh_save_time();
		Assert.False(LoadSaveUtilities.waiting_for_web_save_time);
	}

	[Fact]
	public void SaveService_UploadsTheSlot_AndDownloadsItBack_Unpaid()
	{
		UserAccountInfo.UserLogged = true;
		SetState(55, 9, true);
		string local = LoadSaveUtilities.local_save_file;
		LoadSaveUtilities.save(local);
		byte[] saved = File.ReadAllBytes(local);

		// The upload records slot 0's date as the web date, and the same value as the local date.
		LoadSaveUtilities.update_cloud_save();
		Assert.Equal(0, HBTemp.last_web_save_date.Value.slot);
		Assert.Equal(HBTemp.last_web_save_date, HBTemp.local_save_date[0]);

		// The local file is deleted, so the download has to rebuild it byte for byte.
		File.Delete(local);
		bool ok = false;
		AzureManager.AzureManagerGetSave_ARM(s => ok = s);
		Assert.True(ok);
		Assert.Equal(saved, File.ReadAllBytes(local));

		SetState(0, 0, false);
		LoadSaveUtilities.load(local);
		AssertState(55, 9, true);
		// The download leaves the party without infinite credit.
		Assert.False(Globals.game_actors.has_infinite_credit());
	}

	[Fact]
	public void SaveService_NewestDateWins_AndASlotItLacksDownloadsNothing()
	{
		UserAccountInfo.UserLogged = true;
		for (int slot = 0; slot < 2; slot++)
		{
			HBTemp.selected_saveslot = slot;
			LoadSaveUtilities.save(LoadSaveUtilities.local_save_file);
			// Slot 0's file is dated two hours back and slot 1's one hour back (slot - 2 gives -2
			// and -1), so slot 1 is the newest.
			File.SetLastWriteTimeUtc(LoadSaveUtilities.local_save_file, DateTime.UtcNow.AddHours(slot - 2));
			LoadSaveUtilities.update_cloud_save();
		}
		LoadSaveUtilities.refresh_save_time();
		Assert.Equal(1, HBTemp.last_web_save_date.Value.slot);
		Assert.NotNull(HBTemp.local_save_date[0]);
		// Slot 2 was never saved, so it has no local date.
		Assert.Null(HBTemp.local_save_date[2]);

		HBTemp.selected_saveslot = 2;
		bool ok = true;
		// Slot 2 was never uploaded, so the download reports false and writes no file.
		AzureManager.AzureManagerGetSave_ARM(s => ok = s);
		Assert.False(ok);
		Assert.False(File.Exists(LoadSaveUtilities.local_save_file));
	}

	[Fact]
	public void Credits_ScrollTheirText_ThenGoOnToTheNextScene()
	{
		var title = new Scene_Title();
		Globals.new_scene = new Scene_Credits(title);
		game.Frames(1);
		Assert.IsType<Scene_Credits>(Globals.scene);
		// Frames run until the credits leave, with a cap of 200.
		for (int i = 0; i < 200 && Globals.scene is Scene_Credits; i++)
			game.Frames(1);
		// The credits move on to the very scene instance they were given.
		Assert.Same(title, Globals.scene);
	}

	[Fact]
	public void Achievements_SignIn_ReportProgress_AndReset()
	{
		Globals.AchiProvider.Connect();
		Assert.True(Globals.AchiProvider.Connected);
		var center = new GameCenterManager();
		center.submitAchievement("slime_hunter", 50, "Slime hunter");
		// Progress is recorded as the percent passed to submitAchievement, under the achievement's
		// id.
		Assert.Equal(50, GKAchievement.reported["slime_hunter"]);
		Globals.AchiProvider.reset_achievements();
		Assert.Empty(GKAchievement.reported);
	}

	[Fact]
	public void PushChannel_TheDeviceTokenBuildsTheHubFromItsConnectionData()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Azure_Notification_Hubs");
		Directory.CreateDirectory(dir);
		// The hub's path and connection string must come from the endpoint and key parts of this
		// connection file.
		File.WriteAllText(Path.Combine(dir, "iOS.Sandbox.txt"),
			"Shared Access Key Name=Listen;Endpoint Address: sb://tallalor-ns/hub;SharedAccessKey:secret-key\n");
		UIApplication app = UIApplication.SharedApplication;
		// The shared application's delegate is kept and restored in the finally block, because the
		// test puts the program in its place.
		UIApplicationDelegate before = app.Delegate;
		try
		{
			var program = new Program();
			app.Delegate = program;
			program.DidRegisterUserNotificationSettings(app, null);
			// The hub is a private instance field, so it is read through reflection.
			var hub = (SBNotificationHub)typeof(Program).GetField("hub", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(program);
			Assert.Equal("tallalor-ns", hub.NotificationHubPath);
			Assert.Equal("secret-key", hub.ConnectionString);
		}
		finally
		{
			app.Delegate = before;
			Directory.Delete(dir, true);
		}
	}
}
