/*
 * A Dictionary that XmlSerializer can read and write. Each pair becomes an <item> element holding
 * the key and then the value, each in its type's own XmlSerializer form, inside the wrapper
 * element that the serializer supplies.
 */
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

public sealed partial class SDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public SDictionary(int capacity)
		: base(capacity)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SDictionary()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public XmlSchema GetSchema()
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ReadXml(XmlReader reader)
	{
		var keySerializer = new XmlSerializer(typeof(TKey));
		var valueSerializer = new XmlSerializer(typeof(TValue));
		// An empty wrapper element is consumed by the single Read and leaves the dictionary
		// unchanged. Otherwise items are read up to the wrapper's end tag; existing entries are
		// kept, and a repeated key keeps its last value.
		bool empty = reader.IsEmptyElement;
		reader.Read();
		if (empty)
		{
			return;
		}
		while (reader.MoveToContent() == XmlNodeType.Element)
		{
			reader.ReadStartElement("item");
			TKey key = (TKey)keySerializer.Deserialize(reader);
			this[key] = (TValue)valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
		}
		reader.ReadEndElement();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void WriteXml(XmlWriter writer)
	{
		var keySerializer = new XmlSerializer(typeof(TKey));
		var valueSerializer = new XmlSerializer(typeof(TValue));
		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement("item");
			keySerializer.Serialize(writer, pair.Key);
			valueSerializer.Serialize(writer, pair.Value);
			writer.WriteEndElement();
		}
	}
}
