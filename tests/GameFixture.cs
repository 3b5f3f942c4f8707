// One game for the tests that go through the program: Game1 made and run as Program.FinishedLaunching
// does, a frame at a time under Xvfb, so its start set-up has run before the first test.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;

// The game's state is static (Globals), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestHome
{
	/// <summary>
	/// Before any test runs, the home (where the game finds its Documents folder and its
	/// ~/.local/share) is a fresh temporary folder of this run, so that the tests leave the user's
	/// own files as they were. The test host may end before a run could remove its own folder, so
	/// each run removes those of earlier runs whose process has ended (and an old one of its own id).
	/// </summary>
	[ModuleInitializer]
	internal static void Use()
	{
		foreach (string old in Directory.GetDirectories(Path.GetTempPath(), "tallalor-tests-*"))
			if (int.TryParse(Path.GetFileName(old).Substring("tallalor-tests-".Length), out int pid) && (pid == Environment.ProcessId || !Directory.Exists("/proc/" + pid)))
				Directory.Delete(old, true);
		string home = Path.Combine(Path.GetTempPath(), "tallalor-tests-" + Environment.ProcessId);
		// As in a user's home, ~/.local/share is there (GetFolderPath gives "" for a missing one).
		Directory.CreateDirectory(Path.Combine(home, ".local", "share"));
		Environment.SetEnvironmentVariable("HOME", home);
		foreach (string v in new[] { "XDG_DATA_HOME", "XDG_CONFIG_HOME", "XDG_DOCUMENTS_DIR" })
			Environment.SetEnvironmentVariable(v, null);
	}
}

public sealed class GameFixture : IDisposable
{
	public readonly Game1 Game = new Game1();

	public GameFixture()
	{
		// One update for each frame, however slow the machine: a fixed time step would catch up
		// a late frame with more updates.
		Game.IsFixedTimeStep = false;
		Game.RunOneFrame();
	}

	/// <summary>
	/// Runs n frames of the game's loop.
	/// </summary>
	public void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Game.RunOneFrame();
	}

	/// <summary>
	/// The keys down in this frame and up in the last, as the keyboard reading leaves them, each
	/// press as long after the last as a player's.
	/// </summary>
	public static void Press(params Keys[] keys)
	{
		var f = BindingFlags.NonPublic | BindingFlags.Static;
		Array.Clear((DateTime[])typeof(Input).GetField("accepted_at", f).GetValue(null));
		typeof(Input).GetField("old_keys", f).SetValue(null, new KeyboardState());
		typeof(Input).GetField("now_keys", f).SetValue(null, new KeyboardState(keys));
		int[] held = (int[])typeof(Input).GetField("held_frames", f).GetValue(null);
		for (int i = 0; i < held.Length; i++)
			held[i] = Input.press((RGSS_Keys)i) ? 1 : 0;
	}

	/// <summary>
	/// The keys go down for one update of the scene on top, then up.
	/// </summary>
	public static void Key(params Keys[] keys)
	{
		Press(keys);
		Globals.scene.Update();
		Press();
	}

	/// <summary>
	/// The node whose children the main menu lists, and their names.
	/// </summary>
	internal static ThreeNode Shown
	{
		get { return ((Scene_MainMenu)Globals.scene).window.node; }
	}

	public static string[] Names
	{
		get { return Shown.children.Select(c => c.name).ToArray(); }
	}

	/// <summary>
	/// A new game on its map, then the menu key, once the menu has faded in.
	/// </summary>
	public void OpenMenu()
	{
		Globals.game_message.terminateMessage();
		Globals.game_temp.in_battle = false;
		LoadSaveUtilities.start_new_game();
		Globals.new_scene = new Scene_Map();
		Frames(2);
		Key(Keys.M);
		Frames(25);
	}

	/// <summary>
	/// Moves the menu's cursor down to the entry of that name and confirms it.
	/// </summary>
	public void Choose(string name)
	{
		Frames(1);
		int index = Array.IndexOf(Names, name);
		Assert.True(index >= 0, name + " is not in " + string.Join(", ", Names));
		for (int i = 0; i < Names.Length && Shown.sub_menu_index != index; i++)
			Key(Keys.Down);
		Key(Keys.Enter);
	}

	/// <summary>
	/// Types the text (\b a Backspace), and Enter unless not sent, into the game's window, as the
	/// keyboard's text only: a key it holds meanwhile is pressed apart.
	/// </summary>
	public void Type(string text, bool send = true)
	{
		MethodInfo raise = typeof(GameWindow).GetMethod("OnTextInput", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		foreach (TextInputEventArgs e in text.Select(c => new TextInputEventArgs(c, c == '\b' ? Keys.Back : Keys.None)).Concat(send ? new[] { new TextInputEventArgs('\r', Keys.Enter) } : new TextInputEventArgs[0]))
			raise.Invoke(Game.Window, raise.GetParameters().Length == 1 ? new object[] { e } : new object[] { Game.Window, e });
	}

	/// <summary>
	/// Waits for the next message that stops for the player, then answers it through the scene's
	/// message window with the key at each stop (Enter takes the first choice, Escape the last).
	/// Gives the lines of its text that the window showed at its stops.
	/// </summary>
	public string Answer(Keys key)
	{
		Window_Message window = Globals.scene.all_windows.OfType<Window_Message>().Single();
		FieldInfo choosing = typeof(Window_Message).GetField("choosing", BindingFlags.NonPublic | BindingFlags.Instance);
		var lines = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 600 && (lines.Count == 0 || Globals.game_message.busy); i++)
		{
			Frames(1);
			if (!window.pause || !Globals.game_message.busy)
				continue;
			// the choices, once offered, are no line of the text
			if (!(bool)choosing.GetValue(window))
				lines.AddRange(MessageLines().Where(line => !lines.Contains(line)).ToList());
			Key(key);
		}
		Assert.False(Globals.game_message.busy);
		return string.Join("\n", lines);
	}

	/// <summary>
	/// The lines of text that the scene's message window shows now.
	/// </summary>
	public static System.Collections.Generic.List<string> MessageLines()
	{
		Window_Message window = Globals.scene.all_windows.OfType<Window_Message>().Single();
		object pieces = typeof(Window_Message).GetField("pieces", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
		return ((System.Collections.IEnumerable)pieces).Cast<object>().GroupBy(p => p.GetType().GetField("y").GetValue(p))
			.Select(line => string.Concat(line.Select(p => p.GetType().GetField("text").GetValue(p)))).ToList();
	}

	public void Dispose()
	{
		Game.Dispose();
	}
}

[CollectionDefinition("Game")]
public sealed class GameCollection : ICollectionFixture<GameFixture>
{
}
