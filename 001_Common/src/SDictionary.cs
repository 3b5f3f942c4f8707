using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

public sealed partial class SDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public SDictionary(int p0)
		: base(p0)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SDictionary()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ReadXml(XmlReader reader)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void WriteXml(XmlWriter writer)
	{
	}
}
