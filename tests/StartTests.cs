// Jobs 1-5 and 21: the start and its crash log, pause and resume, the start-up screens, the options,
// switches, variables and self switches, and the localised texts, through the game's own code.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using RPG;
using TallaLor;
using Xunit;

/// <summary>
/// These tests share the game fixture and run one at a time with the other tests of the "Game"
/// collection.
/// </summary>
[Collection("Game")]
public class StartTests
{
	readonly GameFixture game;
	/// <summary>
	/// The combined flags let reflection reach public, private, instance and static members alike.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public StartTests(GameFixture game)
	{
		this.game = game;
	}

	/// <summary>
	/// Runs up to the given number of frames, sleeping 5 ms after each one so that work on other
	/// threads can move on, and stops early once done holds. It returns one last check, so a
	/// condition met on the final frame still counts. The default of 400 frames means at least 2 s
	/// of sleep.
	/// </summary>
	bool Until(Func<bool> done, int frames = 400)
	{
		for (int i = 0; i < frames && !done(); i++) {
			game.Frames(1);
			Thread.Sleep(5);
		}
		return done();
	}

	/// <summary>
	/// Clears both the pending scene and the scene stack before pushing the content download, so
	/// the whole start path runs again against the given endpoint.
	/// </summary>
	void StartOver(string endpoint)
	{
		Azure.API.Endpoint = endpoint;
		Globals.new_scene = null;
		Globals.clear_stack();
		Globals.scene_stack_push(new Scene_ContentDownload());
	}

	// Keeps a file of the documents folder as it was around the test.
	static void Keeping(string name, Action test)
	{
		string path = global::FileManager.DocumentsPath + name;
		// A null value here marks a file that did not exist, so the finally block deletes it
		// instead of writing it back.
		byte[] before = File.Exists(path) ? File.ReadAllBytes(path) : null;
		try { test(); }
		finally {
			if (before != null) File.WriteAllBytes(path, before);
			else File.Delete(path);
		}
	}

	[Fact]
	public void StartGoesFromTheContentDownloadThroughTheChangeLogToTheTitle()
	{
		Keeping("changelog.txt", () => {
			// 12 entries: two pages of the change-log service.
			File.WriteAllLines(global::FileManager.DocumentsPath + "changelog.txt", Enumerable.Range(1, 12).Select(i => i + "\t1\tChange " + i));
			// With a null endpoint, the start still reaches the change log, as the checks below
			// show.
			StartOver(null);
			int frame = Globals.Graphics.frame_count;
			Window_Command log = null;
			// The lambda stores the first command window it finds, so log is already set when
			// Until returns.
			Assert.True(Until(() => (log = Globals.scene?.all_windows.OfType<Window_Command>().FirstOrDefault()) != null));
			Assert.IsType<Scene_ChangerLog>(Globals.scene);
			// A higher frame count shows that the scenes were updated by the frame loop.
			Assert.True(Globals.Graphics.frame_count > frame);
			// A heading and a description for each entry.
			Assert.Equal(24, log.size());
			// Twelve entries give 24 rows, so the description of entry 12 is at index 2 * 12 - 1 =
			// 23.
			Assert.Equal("Change 12", log.commands[23]);

			// The confirm key closes the log; the title follows.
			typeof(Scene_ChangerLog).GetMethod("GoToNextScene", Any).Invoke(null, null);
			Assert.True(Until(() => Globals.scene is Scene_Title));
			// Fifteen more frames show that the title stays on screen.
			game.Frames(15);
			Assert.IsType<Scene_Title>(Globals.scene);
		});
	}

	[Fact]
	public void ContentDownloadGoesOnWhenUpToDateAndStaysOnAFailure()
	{
		// Binding a listener to port 0 gets a free port from the system; the listener is then
		// released so the HTTP server can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// A background thread answers "1" on the version path only and 404 on every other path. It
		// stops when closing the listener makes GetContext throw one of the two caught exceptions.
		new Thread(() => {
			try {
				while (true) {
					var ctx = server.GetContext();
					byte[] body = System.Text.Encoding.UTF8.GetBytes("1");
					if (ctx.Request.Url.AbsolutePath == "/client-tallalor/version/current_version")
						ctx.Response.OutputStream.Write(body, 0, body.Length);
					else
						ctx.Response.StatusCode = 404;
					ctx.Response.Close();
				}
			} catch (HttpListenerException) { } catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
		try {
			StartOver("http://127.0.0.1:" + port);
			Assert.True(Until(() => Globals.scene is Scene_ChangerLog));
			Assert.Equal(JalraDex.CloudSync.CloudSyncError.NoError, JalraDex.CloudSync.Error);
		} finally {
			// Closing the server here means the second start finds nobody listening.
			server.Close();
		}
		// Nobody answers now: the screen stays and tells of the failure.
		StartOver("http://127.0.0.1:" + port);
		Assert.True(Until(() => JalraDex.CloudSync.Error != JalraDex.CloudSync.CloudSyncError.NoError));
		// Thirty more frames show that the screen does not move on after the failure.
		game.Frames(30);
		Assert.IsType<Scene_ContentDownload>(Globals.scene);
		// The endpoint is static, so it is reset for the tests that follow.
		Azure.API.Endpoint = null;
	}

	// The window's focus as the platform reports it.
	void Raise(string handler)
	{
		// Calls the Game's non-public OnActivated or OnDeactivated handler, with the game itself
		// as the sender.
		typeof(Microsoft.Xna.Framework.Game).GetMethod(handler, Any).Invoke(game.Game, new object[] { game.Game, EventArgs.Empty });
	}

	[Fact]
	public void PauseLocksAndSavesTheOptionsAndResumeComesAfterTenFrames()
	{
		Keeping(Game_Options.OPTIONS_FILE, () => {
			StartOver(null);
			// Game1's Update is called directly with a fresh GameTime, one call per frame, so the
			// test counts the frames itself.
			MethodInfo update = typeof(Game1).GetMethod("Update", Any);
			Action frame = () => update.Invoke(game.Game, new object[] { new GameTime() });
			int resumed = 0;
			Action onResume = () => resumed = Globals.Graphics.frame_count;
			ApplicationUtilities.Resumed += onResume;
			try {
				Globals.game_options.MusicVolume = 30;
				Globals.game_options.FontColor = 5;
				Globals.game_options.Fullscreen = true;
				Game_Options.Flags.ViewedFlags.Add("seen");
				Raise("OnDeactivated");
				// While the game is locked, five updates leave the frame count unchanged.
				Assert.True(ApplicationUtilities.LockGame);
				int at = Globals.Graphics.frame_count;
				for (int i = 0; i < 5; i++) frame();
				Assert.Equal(at, Globals.Graphics.frame_count);

				string file = global::FileManager.DocumentsPath + Game_Options.OPTIONS_FILE;
				byte[] saved = File.ReadAllBytes(file);
				// Unchanged options are not written again.
				File.Delete(file);
				// The second deactivation, with no options changed, must not write the file again.
				Raise("OnDeactivated");
				Assert.False(File.Exists(file));
				// The saved options read back.
				var read = new Game_Options();
				read.binary_read(new BinaryReader(new MemoryStream(saved)));
				// The fullscreen flag is compared as 1 or 0 so that all three values fit in one
				// int array.
				Assert.Equal(new[] { 30, 5, 1 }, new[] { read._musicVolume, read._FontColor, read._fullscreen ? 1 : 0 });
				// a viewed flag is read back as viewed, not set
				Assert.False(Game_Options.Flags.Get("seen"));

				Raise("OnActivated");
				// After activation, eight frames raise no Resumed event; the ninth raises it with
				// the frame count still at its locked value, and only the tenth advances the count
				// by one.
				for (int i = 0; i < 8; i++) frame();
				Assert.Equal(0, resumed);
				frame();
				Assert.Equal(at, resumed);
				Assert.Equal(at, Globals.Graphics.frame_count);
				frame();
				Assert.Equal(at + 1, Globals.Graphics.frame_count);
			} finally {
				ApplicationUtilities.Resumed -= onResume;
				ApplicationUtilities.LockGame = false;
				// A fresh Game_Options, with the test's viewed flag removed and windowed mode
				// restored, keeps these settings out of later tests.
				Globals.game_options = new Game_Options();
				Game_Options.Flags.ViewedFlags.RemoveAll(f => f == "seen");
				Globals.goWindowed();
			}
		});
	}

	[Fact]
	public void FullscreenHidesTheStatusBarAgainAndWindowedStaysWindowed()
	{
		UIKit.UIApplication app = UIKit.UIApplication.SharedApplication;
		try {
			Globals.game_options.Fullscreen = true;
			// The status bar is shown on purpose, so the next frame has to hide it again while
			// fullscreen is on.
			app.StatusBarHidden = false;
			game.Frames(1);
			Assert.True(app.StatusBarHidden);
			Globals.game_options.Fullscreen = false;
			game.Frames(1);
			// Once fullscreen is off, the next frame leaves the resolution unlocked.
			Assert.False(Globals.Fullscreen_Resolution_locked);
		} finally {
			Globals.game_options = new Game_Options();
			Globals.goWindowed();
		}
	}

	[Fact]
	public void AnEscapingExceptionIsWrittenToTheCrashLog()
	{
		// The program started with a home whose options file is cut short: its start fails.
		string home = Path.Combine(Path.GetTempPath(), "tallalor-home-" + Guid.NewGuid().ToString("N"));
		try {
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			// Three zero bytes are fewer than Game_Options.binary_read needs, so reading them ends
			// the stream early.
			File.WriteAllBytes(Path.Combine(home, "Documents", Game_Options.OPTIONS_FILE), new byte[3]);
			// Runs the built game as a separate dotnet process with HOME set to the temporary
			// home. The XDG variables are removed, so the documents folder falls back to the
			// Documents folder under HOME, where the log is looked for below.
			var start = new ProcessStartInfo("dotnet") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TallaLor.dll"));
			start.ArgumentList.Add("launch-argument");
			start.Environment["HOME"] = home;
			foreach (string v in new[] { "XDG_DATA_HOME", "XDG_CONFIG_HOME", "XDG_DOCUMENTS_DIR" })
				start.Environment.Remove(v);
			using (Process p = Process.Start(start)) {
				// Both outputs are drained in the background, so the child never blocks on a full
				// pipe.
				p.StandardOutput.ReadToEndAsync();
				p.StandardError.ReadToEndAsync();
				// The child gets 90 s; if it has not exited by then it is killed with its process
				// tree, and the test fails.
				bool exited = p.WaitForExit(90000);
				if (!exited) p.Kill(true);
				Assert.True(exited);
				Assert.NotEqual(0, p.ExitCode);
			}
			string[] log = File.ReadAllLines(Path.Combine(home, "Documents", "log.txt"));
			Assert.Contains("launch-argument", log);
			Assert.Contains("Unable to read beyond the end of the stream.", log);
			Assert.Contains("Game_Options.binary_read", string.Concat(log));
			// Every log line from the launch argument onward must be at most 80 characters long.
			Assert.All(log.SkipWhile(l => l != "launch-argument"), l => Assert.True(l.Length <= 80));
		} finally {
			Directory.Delete(home, true);
		}
	}

	static EventCommand Command(int code, params object[] parameters)
	{
		return new EventCommand { code = code, parameters = parameters };
	}

	[Fact]
	public void SwitchesVariablesAndSelfSwitchesAsTheInterpreterSetsAndTheEventsReadThem()
	{
		LoadSaveUtilities.start_new_game();
		Game_Event elder = Globals.game_map.events[1], sign = Globals.game_map.events[2];
		var interpreter = new Game_Interpreter();
		// Event 1 is the elder, who owns self switch A here, so the elder's second page, the one
		// with the self-switch condition, becomes active.
		interpreter.setup(new[] {
			Command(121, 1, 3, 0), Command(121, 3, 3, 1),          // switches 1-3 on, 3 off again
			Command(122, 5, 6, 0, 0, 7), Command(122, 5, 5, 1, 0, 3), // 5 = 6 = 7; 5 += 3
			Command(122, 6, 6, 3, 1, 5), Command(122, 7, 7, 0, 2, 2, 4), // 6 *= var 5; 7 = 2..4
			Command(122, 5, 5, 4, 0, 0),                           // division by 0 leaves it
			Command(123, "A", 0), Command(0) }, 1);
		interpreter.update();
		Assert.False(interpreter.running);
		Assert.True(Globals.game_switches[1] && Globals.game_switches[2]);
		Assert.False(Globals.game_switches[3]);
		// Variables 5, 6 and 7 are all set to 7, then 5 += 3 gives 10 and 6 *= variable 5 gives
		// 70; the division by 0 leaves 5 at 10.
		Assert.Equal(new[] { 10, 70 }, new[] { Globals.game_variables[5], Globals.game_variables[6] });
		Assert.InRange(Globals.game_variables[7], 2, 4);
		elder.refresh();
		sign.refresh();
		// The elder now shows the page that needs his self switch A.
		Assert.Equal("Good luck on your journey.", elder.list[1].parameters[0]);
		// The sign's page needs switch 1, which the script turned on.
		Assert.NotEmpty(sign.list);
		// Only this event's self switch of this map is on.
		Assert.Single(Globals.game_self_switches._data);

		// A save keeps all three; a new game clears them.
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		Globals.game_switches.binary_write(w);
		Globals.game_variables.binary_write(w);
		Globals.game_self_switches.binary_write(w);
		// A new game clears the switches and self switches, so the read below must restore them
		// from the stream alone.
		LoadSaveUtilities.start_new_game();
		Assert.False(Globals.game_switches[1]);
		Assert.Empty(Globals.game_self_switches._data);
		// The stream is rewound so the three records are read back in the order they were written.
		ms.Position = 0;
		var r = new BinaryReader(ms);
		Globals.game_switches.binary_read(r);
		Globals.game_variables.binary_read(r);
		Globals.game_self_switches.binary_read(r);
		Assert.True(Globals.game_switches[2]);
		Assert.Equal(70, Globals.game_variables[6]);
		elder.refresh();
		Assert.Equal("Good luck on your journey.", elder.list[1].parameters[0]);
		// Starts a new game again, so the values set here do not reach later tests.
		LoadSaveUtilities.start_new_game();
	}

	[Fact]
	public void TheFrameLoopRunsQueuedSteps_ATemporaryLeaderOneStepEachFrame()
	{
		LoadSaveUtilities.start_new_game();
		Game_Party party = Globals.game_party;
		int first = party.actors[0], second = party.actors[1];
		// The temporary leader swap happens on the next Globals.Update, and At.actor_id_to_set
		// holds the former first actor for exactly one more update.
		party.set_temp_leader(0, 1);
		Globals.Update();
		Assert.Equal(new[] { second, first }, party.actors.Take(2));
		Assert.Equal(first, At.actor_id_to_set);
		Globals.Update();
		// A second update clears the pending actor to -1.
		Assert.Equal(-1, At.actor_id_to_set);
	}

	[Fact]
	public void TextsComeFromTheDictionaryOfTheLanguage()
	{
		// The English dictionary is read straight from the content data, to compare against what
		// Vocab and Strings return.
		var en = new Common.LocalDictionary(new BinaryReader(FileTools.Content.OpenStreamRead("Data/en.lcf")));
		Assert.Equal("en", Vocab.lang);
		Assert.Equal(en["shop_buy_format"][0], Vocab.shop_buy_format);
		Assert.False(string.IsNullOrEmpty(Vocab.credits));
		Assert.Equal(en["I_See"][0], Strings.UI_49.I_See);

		// A culture keeps its language part; a number is read only where the entry has one.
		Common.LocalDictionary.Set_Language_Code("it-IT");
		// The culture "it-IT" keeps only its language part, "it".
		Assert.Equal("it", Common.LocalDictionary.Language_Code);
		// The original culture is restored, so later tests see the language they started with.
		Common.LocalDictionary.Set_Language_Code(Globals.original_culture.ToString());
		int n = 9;
		en["n"] = new[] { "4" };
		// Entry "n" has only index 0, so asking for index 1 leaves n at 9, while index 0 parses
		// "4".
		en.TryGetInt("n", 1, ref n);
		Assert.Equal(9, n);
		en.TryGetInt("n", 0, ref n);
		Assert.Equal(4, n);
	}
}
