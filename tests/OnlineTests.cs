// Social (ladder, ranked results), chat, mailbox and the account procedures,
// through the game's own code against the server stand-in (stubs/ServerHelper.cs).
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

	[Fact]
	public void AccountProcedures_RegisterLoginResetLogoutSession()
	{
		bool ok = false;
		string mail = "reg" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@mail";
		ProcFactory.register(mail, "secret", (success, data) => ok = success);
		Assert.True(ok);
		Assert.True(UserAccountInfo.UserLogged);
		Assert.Equal(mail, UserAccountInfo.UserName);
		// a failed login keeps the account logged in
		Assert.False(Login("x" + mail, "secret"));
		Assert.Equal(mail, UserAccountInfo.UserName);

		ProcFactory.reset_password_by_email(mail, (success, data) => ok = success);
		Assert.True(ok);
		Assert.False(Login(mail, "secret"));
		string sent = GameServer.mails_of(mail).Last().body;
		Assert.True(Login(mail, sent.Substring(sent.IndexOf(": ") + 2)));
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
	public void Ladder_ShowsTheServerRowsByPoints()
	{
		string low = Account("low");
		string high = Account("high");
		SocialUtilities.send_battle_result(new BattleResult(BattleResult.Reasons.NONE) { damageDealt = 5000, hashSpinUpId = "s" }, null);
		SocialUtilities.downloadRankData();
		Show(new Scene_Ladder());
		Assert.Equal(Scene_Type.LADDER, Globals.scene.scene_type);
		var rows = SocialUtilities.classifica;
		// the player's own row at the top
		Assert.Equal(high, ((Item_Classifica)Field(Field(Globals.scene, "user_info_window"), "_item_classifica")).display_name);
		Assert.True(rows.FindIndex(r => r.display_name == high) < rows.FindIndex(r => r.display_name == low));
		Assert.Equal(1500, rows.Find(r => r.display_name == high).punti);
		Assert.Equal(rows.Count, ((Window_Ladder)Field(Globals.scene, "log_window")).item_max);
		Game_PublicTable table = null;
		SocialUtilities.get_user_public_table(high, data => table = new Game_PublicTable(data));
		Assert.Equal(rows.FindIndex(r => r.display_name == high) + 1, table.ladder);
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
		Show(new Scene_Messages());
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
}
