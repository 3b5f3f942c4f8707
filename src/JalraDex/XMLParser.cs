using System;
using System.IO;
using System.Xml;

namespace JalraDex
{
	/// <summary>
	/// Reads a vlist: &lt;vlist&gt;&lt;file name="" uri="" md5="" length=""/&gt;...&lt;/vlist&gt;. Closes the stream on Dispose.
	/// </summary>
	public sealed class XMLParser : IDisposable
	{
		XmlReader reader;

		public XMLParser(Stream stream)
		{
			reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true });
		}

		public void ReadNodes(string file, Action<string, string, string, string> on_node)
		{
			while (reader.ReadToFollowing("file"))
				on_node(reader.GetAttribute("name"), reader.GetAttribute("uri"), reader.GetAttribute("md5"), reader.GetAttribute("length"));
		}

		public void Dispose()
		{
			reader.Close();
		}
	}
}
