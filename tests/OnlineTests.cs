// Social (ladder, ranked results), chat, mailbox and the account procedures,
// through the game's own code against the server stand-in (stubs/ServerHelper.cs); the ladder with
// the ranked battle (job 13), the chat (14) and the mailbox (15) chosen on the menu's Social page,
// played with their keys and left with the back key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;

[Collection("Game")]
public sealed class OnlineTests : IDisposable
{
	readonly GameFixture game;
	readonly List<string> made = new List<string>();

	public OnlineTests(GameFixture game)
	{
		this.game = game;
	}

	/// <summary>
	/// Logs out, drops the ranked results kept for the accounts made and the boxes left to show.
	/// </summary>
	public void Dispose()
	{
		Game_Troop.is_challenge = false;
		ProcFactory.logout(null);
		for (int i = 0; i < 4; i++)
		{
			Messages_Manager.Update();
			Messages_Manager.TerminateMessage();
		}
		foreach (string name in made)
			foreach (string file in Directory.GetFiles(FileManager.battle_history_dir, name + ".*"))
				File.Delete(file);
	}

	/// <summary>
	/// A new account on the server, logged in through the login procedure.
	/// </summary>
	string Account(string name)
	{
		name += Guid.NewGuid().ToString("N").Substring(0, 6);
		made.Add(name);
		GameServer.register(name, name + "@mail", "pw");
		Login(name, "pw");
		return name;
	}

	static bool Login(string name, string pass)
	{
		bool ok = false;
		ProcFactory.login(name, pass, (success, data) => ok = success);
		return ok;
	}

	void Show(Scene_Base scene)
	{
		while (Globals.previous_scene != null)
			Globals.scene_stack_pop();
		Globals.new_scene = scene;
		game.Frames(2);
	}

	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	/// <summary>
	/// A new game on its map, from which the menu's entries open the social screens.
	/// </summary>
	Scene_Base Map()
	{
		Globals.game_temp.in_battle = false;
		while (Globals.previous_scene != null)
			Globals.scene_stack_pop();
		LoadSaveUtilities.start_new_game();
		Show(new Scene_Map());
		return Globals.scene;
	}

	/// <summary>
	/// From the map, the menu key, then the Social page's entry of that name, once its screen has
	/// faded in; gives the menu, to which the screen goes back.
	/// </summary>
	Scene_Base Open(string entry)
	{
		Key(Keys.M);
		game.Frames(25);
		Scene_Base menu = Globals.scene;
		game.Choose("Social");
		game.Choose(entry);
		game.Frames(22);
		return menu;
	}

	/// <summary>
	/// The keys pressed in one frame of the screen on top, then released.
	/// </summary>
	void Key(params Keys[] keys)
	{
		GameFixture.Press(keys);
		Globals.scene.Update();
		game.Frames(2);
	}

	[Fact]
	public void AccountProcedures_RegisterLoginResetLogoutSession()
	{
		bool ok = false;
		string mail = "reg" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@mail";
		ProcFactory.register(mail, "secret", (success, data) => ok = success);
		Assert.True(ok);
		// the password kept for the session is not kept readable
		Assert.NotEqual("secret", Foundation.NSUserDefaults.StandardUserDefaults.StringForKey("pass_res"));
		Assert.True(UserAccountInfo.UserLogged);
		Assert.Equal(mail, UserAccountInfo.UserName);
		// a failed login keeps the account logged in
		Assert.False(Login("x" + mail, "secret"));
		Assert.Equal(mail, UserAccountInfo.UserName);

		// the reset e-mail is read on the console, without logging in
		TextWriter output = Console.Out;
		StringWriter console = new StringWriter();
		Console.SetOut(console);
		ProcFactory.reset_password_by_email(mail, (success, data) => ok = success);
		Console.SetOut(output);
		Assert.True(ok);
		Assert.False(Login(mail, "secret"));
		string sent = console.ToString().Trim();
		Assert.True(Login(mail, sent.Substring(sent.LastIndexOf(": ") + 2)));
		UserAccountInfo.UserLogged = false;
		ProcFactory.recover_session((success, data) => ok = success);
		Assert.True(ok && UserAccountInfo.UserLogged);

		ProcFactory.logout((success, data) => ok = success);
		Assert.True(ok);
		Assert.False(UserAccountInfo.UserLogged);
		ProcFactory.recover_session((success, data) => ok = success);
		Assert.False(ok);
	}

	[Fact]
	public void PublicTable_GivesTheLadderPositionAndWinRatio()
	{
		string high = Account("high");
		SocialUtilities.send_battle_result(new BattleResult(BattleResult.Reasons.NONE) { damageDealt = 5000, hashSpinUpId = "s" }, null);
		List<Item_Classifica> rows = null;
		SocialUtilities.request_classifica(0, 1, data => rows = data.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Select(r => new Item_Classifica(r)).ToList());
		Item_Classifica row = rows.Find(r => r.display_name == high);
		Assert.Equal(1500, row.punti);
		Game_PublicTable table = null;
		SocialUtilities.get_user_public_table(high, data => table = new Game_PublicTable(data));
		Assert.Equal(row.posizione, table.ladder);
		Assert.Equal(1f, table.win_loss_ratio);
	}

	[Fact]
	public void RankedResult_UploadGivesCurrencyPointsAndShowsResult()
	{
		string me = Account("ranked");
		int currency = UserAccountInfo.SoftCurrency;
		SocialUtilities.send_battle_result(new BattleResult(BattleResult.Reasons.NONE) { damageDealt = 1234, hashSpinUpId = "spin", representative = 2, opponent = "x" }, null);
		game.Frames(1);
		Assert.Equal(Scene_Type.SocialResult, Globals.scene.scene_type);
		Assert.Equal(currency + 12, UserAccountInfo.SoftCurrency);
		Assert.Equal(123, SocialUtilities.pointGained);
		SocialUtilities.downloadRankData();
		Assert.Equal(1123, SocialUtilities.RankPoint);
		Assert.Equal(1500, SocialUtilities.ActualRankLimit);
		Assert.Equal(2000, SocialUtilities.NextRankLimit);
	}

	[Fact]
	public void RankData_AStatsFieldOfFiveEntries_StillGivesThePoints()
	{
		SocialUtilities.rankDataTraduction("1234" + string.Concat(Enumerable.Repeat(",0", 24)) + ",3;1;4;me;rival");
		Assert.Equal(1234, SocialUtilities.RankPoint);
	}

	[Fact]
	public void Recording_NotRecording_IsStillSent()
	{
		var recording = new Game_Gameplay_Recording();
		recording.setup_recording("");
		Assert.NotEmpty(recording.to_base64());
	}

	[Fact]
	public void ProcedureSteps_AFailedStepEndsTheChainUnlessTheSequenceGoesOn()
	{
		var ran = new List<string>();
		foreach (bool stop in new[] { true, false })
		{
			new MethodSequenceBuilderProcedureNode(stop)
			{
				new MethodProcedureNode((d, cb) => { ran.Add("fail"); cb(false, d); }),
				new MethodProcedureNode(() => ran.Add("next")),
			}.Append((s, d) => ran.Add(s ? "ok" : "failed")).execute();
		}
		Assert.Equal(new[] { "fail", "failed", "fail", "next", "ok" }, ran);
	}

	[Fact]
	public void Chat_PostedLinesShownOnceWithTheSendersRank()
	{
		string me = Account("chat");
		Scene_Chat chat = new Scene_Chat();
		Show(chat);
		MethodInfo accept = typeof(Scene_Chat).GetMethod("textInput_window_onAccept", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (string line in new[] { "hello", "again" })
			accept.Invoke(chat, new object[] { line });
		Func<List<object>> lines = () => ((IList)Field(chat, "MessageList")).Cast<object>().ToList();
		for (int i = 0; i < 20 && lines().Count(m => (string)Field(m, "userDisplayName") == me) < 2; i++)
		{
			Thread.Sleep(100);
			game.Frames(1);
		}
		game.Frames(1);
		var mine = lines().Where(m => (string)Field(m, "userDisplayName") == me).ToList();
		Assert.Equal(new[] { "again", "hello" }, mine.Select(m => (string)Field(m, "body")).OrderBy(t => t));
		Assert.All(mine, m => Assert.Equal(2, (int)Field(m, "rank")));
		// a post that fails shows the failure on top
		ProcFactory.logout(null);
		accept.Invoke(chat, new object[] { "lost" });
		Assert.True(SpinWait.SpinUntil(() => (string)Field(lines()[0], "body") == GameTexts.CHAT_FAIL_POST, 5000));
	}

	[Fact]
	public void Chat_ABodyKeepsItsColons_ACommandLineGivesNameAndBody()
	{
		Scene_Chat chat = new Scene_Chat();
		typeof(Scene_Chat).GetMethod("onMessagesReceived", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(chat, new object[] { "1\t100\t[3] Bob:time: 5pm\r\n2\t101\t[Admin] z:Alice:hi\r\n" });
		var lines = ((IList)Field(chat, "MessageList")).Cast<object>().Select(m => Field(m, "userDisplayName") + "|" + Field(m, "body"));
		Assert.Equal(new[] { "Alice|hi", "Bob|time: 5pm" }, lines);
	}

	[Fact]
	public void Mailbox_DownloadPopupReadAndSend()
	{
		string to = Account("to");
		string from = Account("from");
		Net_Mail mail = new Net_Mail { receiver_DN = to, subject = "hi", body = "see you" };
		string answer = null;
		Globals.game_mailbox.SendMail(mail, r => answer = r);
		Assert.Equal("0", answer);
		Globals.game_mailbox.SendMail(new Net_Mail { receiver_DN = "nobody-" + to }, r => answer = r);
		Assert.Equal("1", answer);

		Login(to, "pw");
		Show(new Scene_Title());
		int windows = Globals.scene.all_windows.Count;
		bool ok = false;
		ProcFactory.download_mails((s, d) => ok = s);
		ProcFactory.download_mails((s, d) => ok = s);
		Assert.True(ok);
		Net_Mail got = Globals.game_mailbox.all_mail.Single(m => m.id_message == mail.id_message);
		Assert.Equal(from, got.sender_DN);
		Assert.False(got.read);
		Assert.Equal(windows + 1, Globals.scene.all_windows.Count);

		Globals.game_mailbox.readMail(got);
		ProcFactory.download_mails(null);
		Assert.True(Globals.game_mailbox.all_mail.Single(m => m.id_message == mail.id_message).read);
	}

	static List<Item_Classifica> Rows
	{
		get { return ((Window_Ladder)Field(Globals.scene, "log_window")).items.Cast<Item_Classifica>().ToList(); }
	}

	[Fact]
	public void Ladder_PagesItsRows_ThreeOpponents_RankedBattleSendsResultAndRecording()
	{
		for (int i = 0; i < 16; i++)
			Account("lad");
		string me = Account("ranked");
		Map();
		Scene_Base menu = Open("Ladder");
		Assert.IsType<Scene_Ladder>(Globals.scene);
		Assert.Equal(1, Rows[0].posizione);
		Assert.Equal(15, Rows.Count);
		// the rows of the next page, and back
		Key(Keys.PageDown);
		Assert.Equal(16, Rows[0].posizione);
		Key(Keys.PageUp);
		Assert.Equal(1, Rows[0].posizione);
		// the cursor moves over the rows, the page scrolls to it
		var list = (Window_Ladder)Field(Globals.scene, "log_window");
		for (int i = 0; i < 9; i++)
			Key(Keys.Down);
		Assert.Equal(9, list.index);
		Assert.True(list.top_row > 0);

		// the challenge: three opponents, none the player
		Key(Keys.Enter);
		Assert.IsType<Scene_ThreeOppSelection>(Globals.scene);
		Assert.Equal(3, SocialUtilities.opponentNameList.Count);
		Assert.DoesNotContain(me, SocialUtilities.opponentNameList);
		string opponent = SocialUtilities.opponentNameList[0];
		Key(Keys.Enter);
		// the box on the screen takes the confirm key: the battle begins
		Assert.Contains("You will face " + opponent, game.Answer(Keys.Enter));
		game.Frames(1);
		Assert.IsType<Scene_Battle>(Globals.scene);
		Game_Enemy rival = Globals.game_troop.members.Single();
		Assert.Equal(opponent, rival.name);
		Assert.Equal((int)(Globals.game_actors[1].maxhp * 1.2), rival.maxhp);

		int currency = UserAccountInfo.SoftCurrency;
		var commands = (Window_Action)Field(Globals.scene, "command_window");
		for (int i = 0; i < 2000 && Globals.scene is Scene_Battle; i++)
		{
			if (commands.active)
				commands.actions[0]();
			if (Game_Temp.current_menu != null)
				Key(Keys.Enter);
			game.Frames(1);
		}
		game.Frames(2);
		// the result sent, its answer shown, the currency and rank points of the server's answer
		// a won battle shows its victory over the result: the first back key shows the points
		// counted, the second leaves it
		bool won = Globals.game_troop.all_dead;
		Assert.Equal(won, Globals.scene is Scene_Victory_Online);
		if (won)
		{
			game.Frames(20);
			Key(Keys.Escape);
			Key(Keys.Escape);
		}
		Assert.IsType<Scene_SocialResult>(Globals.scene);
		int damage = rival.maxhp - rival.hp;
		Assert.True(damage > 0);
		Assert.Equal(currency + damage / 100, UserAccountInfo.SoftCurrency);
		Assert.Equal(damage / 10, SocialUtilities.pointGained);
		Assert.Equal(GameServer.START_POINTS + damage / 10, SocialUtilities.RankPoint);
		// the recording went with it: the battle's frames, its input changes
		string file = Path.GetFileName(Directory.GetFiles(FileManager.battle_history_dir, me + ".*").Single());
		byte[] recording = GameServer.recording_of(me, file.Split('.')[1]);
		Assert.NotNull(recording);
		using (BinaryReader reader = new BinaryReader(new MemoryStream(recording)))
		{
			reader.ReadBoolean();
			Assert.Equal(1, reader.ReadInt32());
			Assert.True(reader.ReadInt32() > 10);
			reader.ReadInt32();
			Assert.True(reader.BaseStream.Length - reader.BaseStream.Position >= 8);
		}
		Assert.Null(Game_Gameplay_Recording.Instance);

		// back to the ladder with the new points, and from it to the screen it was opened from
		game.Frames(20);
		Key(Keys.Escape);
		Assert.IsType<Scene_Ladder>(Globals.scene);
		game.Frames(20);
		Assert.Equal(GameServer.START_POINTS + damage / 10, ((Item_Classifica)Field(Field(Globals.scene, "user_info_window"), "_item_classifica")).punti);
		Key(Keys.Escape);
		Assert.Same(menu, Globals.scene);
	}

	[Fact]
	public void Ladder_APageThatFits_TheCursorMovesDownItsRows_EachNameOnItsRanksLine()
	{
		Account("fit");
		Map();
		Open("Ladder");
		// the server's answer: a page of three rows, all in view
		((Scene_Ladder)Globals.scene).on_classifica_received("1;;ann;;900;0\n2;;ben;;800;0\n3;;cid;;700;0");
		game.Frames(1);
		Key(Keys.Down);
		var list = (Window_Ladder)Field(Globals.scene, "log_window");
		Assert.Equal(1, list.index);
		Assert.Equal("ben", ((Item_Classifica)Field(Field(Globals.scene, "selected_info_window"), "_item_classifica")).display_name);
		// the yellow of the names and of the ranks under the headers, row under row, at one height
		int w;
		Color[] px = WindowDrawTests.Screen(out w);
		Func<int, int, double> height = (left, right) => Enumerable.Range(list.y + 48, list.height - 48)
			.SelectMany(y => Enumerable.Range(list.x + left, right - left).Where(x => px[y * w + x].R > px[y * w + x].B + 100).Select(x => y)).Average();
		Assert.InRange(height(list.width / 2 - 16, list.width / 2 + 80) - height(100, 167), -10, 10);
	}

	[Fact]
	public void Ladder_TheChosenRowsPanel_HalfCoversTheMenuWithItsGrey_ItsTextOnTop()
	{
		Account("panel");
		Map();
		Open("Ladder");
		((Scene_Ladder)Globals.scene).on_classifica_received("1;;ann;;900;0");
		game.Frames(1);
		var panel = (Window_Base)Field(Globals.scene, "selected_info_window");
		Assert.Equal("ann", ((Item_Classifica)Field(panel, "_item_classifica")).display_name);
		int w;
		panel.visible = false;
		Color[] behind = WindowDrawTests.Screen(out w);
		panel.visible = true;
		Color[] px = WindowDrawTests.Screen(out w);
		var top = Enumerable.Range(panel.y, 32).Select(y => y * w);
		// the back colour (192, alpha 128) at the top of the window, where the name leaves a gap
		Assert.All(top.Select(y => y + panel.x + 250), i => Assert.InRange(px[i].G, 96 + behind[i].G / 2 - 3, 96 + behind[i].G / 2 + 3));
		// the white letters of the name and points, over it
		Assert.Equal(255, top.SelectMany(y => Enumerable.Range(y + panel.x, panel.width)).Max(i => px[i].G));
	}

	[Fact]
	public void Chat_LinesWithTheSendersRank_TypedLinePosted()
	{
		string other = Account("talker");
		Net_Chat.sendChatMessage("hi all");
		string me = Account("chatter");
		Map();
		Scene_Base menu = Open("Chat");
		Scene_Chat chat = (Scene_Chat)Globals.scene;
		Func<List<string>> shown = () =>
		{
			game.Frames(1);
			return ((Window_Command)Field(chat, "chat_window")).commands.ToList();
		};
		Assert.Contains("[2] " + other + ": hi all", shown());
		// down past the lines opens the input; the line typed is posted
		for (int i = 0; i < 40 && Field(chat, "input_window") == null; i++)
			Key(Keys.Down);
		Assert.NotNull(Field(chat, "input_window"));
		game.Type("hello there");
		Assert.True(SpinWait.SpinUntil(() => shown().Contains("[2] " + me + ": hello there"), 5000));
		// the next line's input, drawn over the list: an x typed with its key held (the back key)
		// is a letter, Backspace takes back a letter, and it stays open
		game.Type("fox", false);
		Key(Keys.X);
		game.Type("y\b", false);
		Key(Keys.Back);
		shown();
		var input = chat.all_windows.OfType<Window_ChatInput>().Single();
		Assert.Equal("fox_", input.textToDraw.OfType<TextToDraw>().Single().text);
		Assert.True(chat.all_windows.IndexOf(input) > chat.all_windows.IndexOf((Window)Field(chat, "chat_window")));
		// back closes the input, then the chat
		Key(Keys.Escape);
		Assert.Null(Field(chat, "input_window"));
		Key(Keys.Escape);
		Assert.Same(menu, Globals.scene);
	}

	[Fact]
	public void Mailbox_DownloadsTheMails_ReadOnesLoseTheirMark()
	{
		string to = Account("to");
		string from = Account("from");
		Globals.game_mailbox.SendMail(new Net_Mail { receiver_DN = to, subject = "first", body = "one" }, r => { });
		Globals.game_mailbox.SendMail(new Net_Mail { receiver_DN = to, subject = "second", body = "two" }, r => { });
		Login(to, "pw");
		Map();
		Scene_Base menu = Open("Mail");
		Func<string[]> lines = () => ((Window_Command)Field(Globals.scene, "list_window")).commands;
		Assert.Contains("* " + from + ": first", lines());
		Assert.Contains("* " + from + ": second", lines());
		int row = Array.IndexOf(lines(), "* " + from + ": first");
		while (((Window_Command)Field(Globals.scene, "list_window")).index < row)
			Key(Keys.Down);
		int w;
		Color[] before = WindowDrawTests.Screen(out w), after;
		Key(Keys.Enter);
		after = WindowDrawTests.Screen(out w);
		Assert.True(Enumerable.Range(0, 64 * w).Any(i => before[i] != after[i]), "the body of a short mail does not show");
		Assert.Contains("  " + from + ": first", lines());
		Assert.Contains("* " + from + ": second", lines());
		Key(Keys.Escape);
		Assert.Same(menu, Globals.scene);
	}
}
