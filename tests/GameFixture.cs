// One game for the tests that go through the program: Game1 made and run as Program.FinishedLaunching
// does, a frame at a time under Xvfb, so its start set-up has run before the first test.
using System;
using TallaLor;
using Xunit;

// The game's state is static (Globals), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameFixture : IDisposable
{
	public readonly Game1 Game = new Game1();

	public GameFixture()
	{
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

	public void Dispose()
	{
		Game.Dispose();
	}
}

[CollectionDefinition("Game")]
public sealed class GameCollection : ICollectionFixture<GameFixture>
{
}
