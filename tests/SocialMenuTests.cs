// Job 11's Social page (issue 21): account, friends, feedback, change log and game slots, chosen in
// the main menu's own entries against the server stand-in (stubs/ServerHelper.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SsgLibrary;
using TallaLor;
using Xunit;
using static GameFixture;

[Collection("Game")]
public sealed class SocialMenuTests : IDisposable
{
	readonly GameFixture game;
	readonly string cloud = Path.Combine(Path.GetTempPath(), "ssg-" + Guid.NewGuid().ToString("N"));

	public SocialMenuTests(GameFixture game)
	{
		this.game = game;
		SsgLibraryAPI.StoreFolder = cloud;
	}

	/// <summary>
	/// Drops the boxes left to show, logs out, closes the menu back to the map.
	/// </summary>
	public void Dispose()
	{
		for (int i = 0; i < 4; i++)
		{
			Messages_Manager.Update();
			Messages_Manager.TerminateMessage();
		}
		ProcFactory.logout(null);
		while (Globals.scene is Scene_MainMenu)
			Globals.scene_stack_pop();
		game.Frames(1);
		if (Directory.Exists(cloud))
			Directory.Delete(cloud, true);
		foreach (string f in Directory.GetFiles(Paths.SAVES, IAPManager.pids.UNLIMITED_SAVE + "-*"))
			File.Delete(f);
	}

	static string Unique(string name)
	{
		return name + Guid.NewGuid().ToString("N").Substring(0, 6);
	}

	/// <summary>
	/// An account on the server, logged in (what a test needs before its own path).
	/// </summary>
	static string LoggedIn(string name)
	{
		name = Unique(name);
		GameServer.register(name, name + "@mail", "pw");
		ProcFactory.login(name, "pw", null);
		return name;
	}

	/// <summary>
	/// From the map: the menu key, then the Social page.
	/// </summary>
	void OpenSocial()
	{
		game.OpenMenu();
		game.Choose("Social");
	}

	void Back()
	{
		game.Frames(1);
		Key(Keys.Escape);
	}

	/// <summary>
	/// Types the text and Enter into the text input that the menu shows, as the keyboard does.
	/// </summary>
	void Type(string text, bool send = true)
	{
		game.Frames(1);
		Assert.Contains(Globals.scene.all_windows, w => w is Window_ChatInput);
		game.Type(text, send);
	}

	/// <summary>
	/// The text of the box that the menu shows next, answered with its first choice (OK or Yes).
	/// </summary>
	string Told()
	{
		return game.Answer(Keys.Enter);
	}

	[Fact]
	public void Account_RegisterLogOutAndIn_AWrongPasswordIsRefusedWithTheServersReason()
	{
		string name = Unique("hero");
		OpenSocial();
		Assert.False(Shown.children.Single(c => c.name == "Friends").enabled);
		game.Choose("Account");
		game.Choose("Create an account");
		// the letters show in the input as they are typed, with the caret
		Type(name, false);
		game.Frames(1);
		TextToDraw typed = Globals.scene.all_windows.OfType<Window_ChatInput>().Single().textToDraw.OfType<TextToDraw>().Single();
		Assert.Equal(name + "_", typed.text);
		Assert.Equal(255, typed.color.A);
		game.Type("");
		Type("secret");
		Assert.Contains("Welcome, " + name, Told());
		Assert.True(UserAccountInfo.UserLogged);
		Assert.IsType<Node_Menu_Social>(Shown);
		Assert.True(Shown.children.Single(c => c.name == "Friends").enabled);

		game.Choose("Account");
		Assert.Contains("Signed in as " + name, Names);
		game.Choose("Log out");
		Assert.False(UserAccountInfo.UserLogged);
		game.Choose("Account");
		game.Choose("Log in to another account");
		Type(name);
		Type("wrong");
		Assert.Equal("Wrong password for " + name, Told());
		Assert.False(UserAccountInfo.UserLogged);
		game.Choose("Log in as " + name);
		Type("secret");
		game.Frames(1);
		Assert.True(UserAccountInfo.UserLogged);
		Assert.Equal(name, UserAccountInfo.UserName);
	}

	[Fact]
	public void Account_TheQuestionOfDeletingItFitsItsBox_BackKeepsTheAccount()
	{
		string name = LoggedIn("keeper");
		OpenSocial();
		game.Choose("Account");
		game.Choose("Delete this account");
		string asked = game.Answer(Keys.Escape);
		Assert.Equal("Are you sure you want to delete the account\n" + name + "? It cannot be undone.", asked);
		Bitmap box = Globals.scene.all_windows.OfType<Window_Message>().Single().contents;
		Assert.All(asked.Split('\n'), line => Assert.True(box.MeasureString(line).X <= box.width, line));
		game.Frames(2);
		Assert.True(UserAccountInfo.UserLogged);
		Assert.Contains("Signed in as " + name, Names);
	}

	[Fact]
	public void Friends_RequestAcceptedByTheOther_SeenWithHisDetails_Mailed_AndChallenged()
	{
		string other = LoggedIn("other");
		string me = LoggedIn("me");
		OpenSocial();
		game.Choose("Friends");
		game.Choose("Send a friend request");
		// the prompt shows both its lines while the name is typed
		for (int i = 0; i < 300 && MessageLines().LastOrDefault() != "to your friend list:"; i++)
			game.Frames(1);
		Assert.Equal(new[] { "Insert the name of the friend you want to add", "to your friend list:" }, MessageLines());
		Type(other);
		Assert.Equal("Your request to " + other + " has been sent!", Told());
		Assert.Equal(new[] { "Your requests", other + " (rank 2)" }, Names.Skip(2));

		ProcFactory.login(other, "pw", null);
		Back();
		game.Choose("Friends");
		game.Choose(me + " (rank 2)");
		game.Choose("Accept");
		Assert.Equal("Now you are friends with " + me + "!", Told());
		Assert.Equal(new[] { "Friends", me + " (rank 2)" }, Names.Skip(2));

		game.Choose(me + " (rank 2)");
		game.Choose("Details");
		Window_DetailedSocial details = Globals.scene.all_windows.OfType<Window_DetailedSocial>().Single();
		Assert.True(details.data_ready);
		Assert.Equal(me, details.display_name);
		Assert.Equal(2, details.rank);
		Key(Keys.Enter);
		Assert.False(details.visible);
		game.Choose("Send a mail");
		Type("see you");
		Assert.Equal("Your mail to " + me + " has been sent!", Told());
		Assert.Equal("see you", GameServer.mails_of(me).Single().body);

		// the challenge: the ranked battle against his public data
		game.Choose("Challenge");
		Assert.StartsWith("You will face " + me + ".", Told());
		game.Frames(2);
		Assert.IsType<Scene_Battle>(Globals.scene);
		Assert.Equal(me, Globals.game_troop.members.Single().name);
		Assert.NotNull(Game_Gameplay_Recording.Instance);
		Globals.game_temp.in_battle = false;
		Game_Troop.is_challenge = false;
	}

	[Fact]
	public void Feedback_PostedListedAndLiked_AnEmptyOneIsNotPosted()
	{
		LoggedIn("critic");
		string text = Unique("more maps");
		OpenSocial();
		game.Choose("Feedback");
		game.Choose("Write a feedback");
		Type("");
		Assert.Equal("Nothing has been posted.", Told());
		game.Choose("Write a feedback");
		Type(text);
		Assert.Equal("Thank you, your feedback has been posted!", Told());
		// the newest on the last page
		while (Names.Contains("Next page"))
			game.Choose("Next page");
		game.Choose(text + " (0 likes)");
		Assert.Equal("You like this feedback.", Told());
		Assert.Contains(text + " (1 likes, yours too)", Names);
	}

	[Fact]
	public void ChangeLog_TheServersEntriesPageByPage()
	{
		string path = global::FileManager.DocumentsPath + "changelog.txt";
		byte[] before = File.Exists(path) ? File.ReadAllBytes(path) : null;
		try
		{
			File.WriteAllLines(path, Enumerable.Range(1, 12).Select(i => i + "\t1\tChange " + i));
			OpenSocial();
			game.Choose("Change log");
			Assert.Equal(Enumerable.Range(1, 10).Select(i => "Change " + i).Append("Next page"), Names);
			game.Choose("Next page");
			Assert.Equal(new[] { "Change 11", "Change 12", "Previous page" }, Names);
		}
		finally
		{
			if (before != null)
				File.WriteAllBytes(path, before);
			else
				File.Delete(path);
		}
	}

	[Fact]
	public void GameSlots_TheSlotUploadedShowsTheServicesDate_DownloadedItIsLoaded()
	{
		LoggedIn("saver");
		OpenSocial();
		Globals.game_player.moveto(3, 4);
		game.Choose("Account");
		game.Choose("Game slots");
		Assert.Equal("Slot 1: not uploaded", Names[0]);
		game.Choose("Slot 1: not uploaded");
		Assert.False(Shown.children.Single(c => c.name == "Download").enabled);
		game.Choose("Upload");
		SaveBlobParams date = SsgLibraryAPI.save_times(IAPManager.pids.UNLIMITED_SAVE).Single();
		Assert.Equal("Slot 1 uploaded " + date + ".", Told());
		Assert.Equal("Slot 1: uploaded " + date, Names[0]);

		// walked away, the download brings the player back where the slot was saved
		Globals.game_player.moveto(1, 1);
		game.Choose("Slot 1: uploaded " + date);
		game.Choose("Download");
		// the load first asks for the hero when the game has none
		string told = Told();
		if (told == "Are you John or Jane?")
			told = Told();
		Assert.Equal("Slot 1 downloaded and loaded.", told);
		Assert.Equal(new[] { 3, 4 }, new[] { Globals.game_player.x, Globals.game_player.y });
	}
}
