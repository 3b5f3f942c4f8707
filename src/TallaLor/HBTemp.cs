using System.IO;
using SsgLibrary;

namespace TallaLor
{
	/// <summary>
	/// Session state of the saves: the selected player id and slot, the dates of the local and
	/// cloud saves, where the game was resumed from.
	/// </summary>
	internal static class HBTemp
	{
		public static string selected_player_id = IAPManager.pids.UNLIMITED_SAVE;
		public static int? selected_saveslot = 0;
		/// <summary>
		/// Slot of the last save that was loaded.
		/// </summary>
		public static int? LastLoadedSaveSlot;

		/// <summary>
		/// Date of each slot's local save, null when the slot has none.
		/// </summary>
		public static SaveBlobParams?[] local_save_date = new SaveBlobParams?[Globals.SLOT_COUNT];
		/// <summary>
		/// Date of the newest save on the cloud, null while unknown.
		/// </summary>
		public static SaveBlobParams? last_web_save_date;

		public static FromScene game_resumed_from = FromScene.NotSet;
		public static Globals.Impl_Cold_Reboot prepared_gc_session;
		public static bool flags_reinstated;

		/// <summary>
		/// Root of the misc menu (the save slots); the menu that shows it fills its children.
		/// </summary>
		public static ThreeNode misc_menu = new ThreeNode();

		/// <summary>
		/// The entry of the misc menu that stands for the selected slot.
		/// </summary>
		public static int navto_misc_toplevel
		{
			get { return selected_saveslot ?? 0; }
		}

		/// <summary>
		/// The node of the misc menu at the top-level entry and its sub entry; where one is
		/// missing, the node above it.
		/// </summary>
		public static ThreeNode navto_misc(int toplevel, int sublevel)
		{
			ThreeNode top = misc_menu.get_node(toplevel) ?? misc_menu;
			return top.get_node(sublevel) ?? top;
		}

		/// <summary>
		/// The cloud saves are used only with a logged account.
		/// </summary>
		public static bool mayUseWeb()
		{
			return !isNotLogged();
		}

		public static bool isNotLogged()
		{
			return !UserAccountInfo.UserLogged;
		}

		/// <summary>
		/// A logged account that is registered, not a guest one.
		/// </summary>
		public static bool userRegularlyLogged()
		{
			return UserAccountInfo.UserLogged && !UserAccountInfo.IsGuest;
		}

		/// <summary>
		/// A guest (evaluation) account, which plays with an anonymous profile.
		/// </summary>
		public static bool isEducationalGoalOrEvaluationAccount()
		{
			return UserAccountInfo.IsGuest;
		}

		public static string getWebProfileName()
		{
			return UserAccountInfo.UserName;
		}

		public static bool hasLocalSaveFile()
		{
			return File.Exists(LoadSaveUtilities.local_save_file);
		}

		public static bool hasWebSaveFile()
		{
			return last_web_save_date != null;
		}

		/// <summary>
		/// The slot's temp save is newer than its local save (or the local save is missing).
		/// </summary>
		public static bool hasNewer7kLocalSaveFile()
		{
			string temp = Paths.SAVES + "/" + selected_player_id + "-" + selected_saveslot + "-temp.sav";
			if (!File.Exists(temp))
				return false;
			return !hasLocalSaveFile() || File.GetLastWriteTimeUtc(temp) > File.GetLastWriteTimeUtc(LoadSaveUtilities.local_save_file);
		}
	}
}
