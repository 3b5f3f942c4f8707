// Stand-in for the Kkapture game-server interface: loading it creates the notification stack checker; state is kept in memory.
namespace Kkapture
{
	public static class ServerInterface
	{
		public static StackChecker Checker;

		public static void Load()
		{
			if (Checker == null) Checker = new StackChecker();
		}
	}

	public sealed class StackChecker
	{
		public bool Checking;

		public void StartStackCheck()
		{
			Checking = true;
		}
	}
}
