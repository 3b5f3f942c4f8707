/*
 * Holds one change-log entry: a flag set of categories and its text.
 */
using System;

namespace TallaLor
{
	internal sealed class Game_ChangeLog
	{
		public Category category;
		public string content;

		public Game_ChangeLog(int id, Category category, string content)
		{
			this.category = category;
			this.content = content;
		}

		/// <summary>
		/// Values are single bits, so they combine; Patch with Android is 2 | 16 = 18.
		/// </summary>
		[Flags]
		internal enum Category
		{
			None = 0,
			News = 1,
			Patch = 2,
			NewContent = 4,
			WindowsPhone = 8,
			Android = 16,
			Ios = 32,
			MacOs = 64,
			Linux = 128,
			Windows = 256,
		}
	}
}
