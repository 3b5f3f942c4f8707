using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TallaLor
{
	internal static partial class StringExtensions
	{
		public static int ToInt32(this string text)
		{
			return Convert.ToInt32(text, CultureInfo.InvariantCulture);
		}

		public static double ToDouble(this string text)
		{
			return Convert.ToDouble(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The words refused in names and messages, one a line in Content/badwords.txt.
		/// </summary>
		static List<string> bad_words;

		/// <summary>
		/// True when the text holds one of the refused words, whatever its case.
		/// </summary>
		public static bool BadWordDetected(string text)
		{
			if (bad_words == null)
			{
				List<string> words = new List<string>();
				string file = Path.Combine(AppContext.BaseDirectory, "Content", "badwords.txt");
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
						if (line.Trim().Length > 0)
							words.Add(line.Trim().ToLowerInvariant());
				bad_words = words;
			}
			string lower = text.ToLowerInvariant();
			foreach (string word in bad_words)
				if (lower.Contains(word))
					return true;
			return false;
		}

		/// <summary>
		/// Writes an error report to the game's log.
		/// </summary>
		public static void SendErrorReport(string report)
		{
			FileLogger.Log("Error report: " + report);
		}
	}

	/// <summary>
	/// Encrypts the account's texts kept on the device, with a key made once for the device and
	/// kept in the user defaults, and keeps a checksum of the account's fields.
	/// </summary>
	internal sealed class CryptoService
	{
		public static readonly CryptoService instance = new CryptoService();

		/// <summary>
		/// The checksum of the account's fields, made by generateChecksum.
		/// </summary>
		public string checksum;

		byte[] key
		{
			get
			{
				Foundation.NSUserDefaults defaults = Foundation.NSUserDefaults.StandardUserDefaults;
				string stored = defaults.StringForKey("CRYPTO_KEY");
				if (stored == null)
				{
					byte[] made = new byte[32];
					RandomNumberGenerator.Fill(made);
					stored = Convert.ToBase64String(made);
					defaults.SetString(stored, "CRYPTO_KEY");
				}
				return Convert.FromBase64String(stored);
			}
		}

		/// <summary>
		/// The text encrypted with AES, as base64 of the vector and the cipher text.
		/// </summary>
		public string encrypt(string text)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text ?? ""), aes.IV);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				aes.IV.CopyTo(all, 0);
				cipher.CopyTo(all, aes.IV.Length);
				return Convert.ToBase64String(all);
			}
		}

		/// <summary>
		/// The text that encrypt made; null for none, or for a text that it did not make.
		/// </summary>
		public string decrypt(string text)
		{
			if (text == null) return null;
			try
			{
				byte[] all = Convert.FromBase64String(text);
				using (Aes aes = Aes.Create())
				{
					aes.Key = key;
					return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
				}
			}
			catch (Exception) { return null; }
		}

		/// <summary>
		/// Makes the checksum of the account's fields, keyed with the device's key.
		/// </summary>
		public void generateChecksum()
		{
			string fields = UserAccountInfo.UserName + "|" + UserAccountInfo.UserType + "|" + UserAccountInfo.UserCharacter + "|"
				+ UserAccountInfo.UserRoleplayClass + "|" + UserAccountInfo.UserEncryptedPassword;
			using (HMACSHA256 hmac = new HMACSHA256(key))
				checksum = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(fields)));
		}
	}
}
