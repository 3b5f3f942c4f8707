using System.Collections.Generic;

namespace I18N
{
	/// <summary>
	/// A text with named places, written {name}, that SetArgs fills in.
	/// </summary>
	internal sealed class String
	{
		readonly string text;
		readonly Dictionary<string, string> args = new Dictionary<string, string>();

		public String(string text)
		{
			this.text = text;
		}

		public static implicit operator String(string text)
		{
			return new String(text);
		}

		public void SetArgs(string name, string value)
		{
			args[name] = value;
		}

		public override string ToString()
		{
			string s = text ?? "";
			foreach (var arg in args)
				s = s.Replace("{" + arg.Key + "}", arg.Value);
			return s;
		}
	}
}
