/*
 * Supports canonical XML output: a list that holds only XmlNode items, two comparers for sorting
 * attribute and namespace nodes, and a frame that records namespace attributes as rendered or
 * unrendered, keyed by lmsfggxz.otxwopiw. The list serves both XmlNodeList and IList callers from
 * one ArrayList. Both comparers use ordinal comparison, so order follows character codes, not
 * culture.
 */
using System;
using System.Collections;
using System.Xml;

internal sealed class CanonicalXmlNodeList : XmlNodeList, IList
{
/// <summary>
/// Backing store; every XmlNodeList and IList member delegates to it.
/// </summary>
private ArrayList nodes;

internal CanonicalXmlNodeList()
{
nodes = new ArrayList();
}

public override XmlNode Item(int index)
{
return (XmlNode)nodes[index];
}

public override IEnumerator GetEnumerator()
{
return nodes.GetEnumerator();
}

public override int Count
{
get
{
return nodes.Count;
}
}

public int Add(object value)
{
// Add, Insert and the IList indexer setter all reject non-XmlNode values, which keeps the cast in
// Item from failing.
if (!(value is XmlNode)) throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(9858)), lmsfghmz.obehuwys(9394));
return nodes.Add(value);
}

public void Clear()
{
nodes.Clear();
}

public bool Contains(object value)
{
return nodes.Contains(value);
}

public int IndexOf(object value)
{
return nodes.IndexOf(value);
}

public void Insert(int index, object value)
{
if (!(value is XmlNode)) throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(9389)), lmsfghmz.obehuwys(9675));
nodes.Insert(index, value);
}

public void Remove(object value)
{
nodes.Remove(value);
}

public void RemoveAt(int index)
{
nodes.RemoveAt(index);
}

public bool IsFixedSize
{
get
{
return nodes.IsFixedSize;
}
}

public bool IsReadOnly
{
get
{
return nodes.IsReadOnly;
}
}

object IList.this[int index]
{
get
{
return nodes[index];
}
set
{
if (!(value is XmlNode)) throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(9614)), lmsfghmz.obehuwys(9533));
nodes[index] = value;
}
}

public void CopyTo(Array array, int index)
{
nodes.CopyTo(array, index);
}

public object SyncRoot
{
get
{
return nodes.SyncRoot;
}
}

public bool IsSynchronized
{
get
{
return nodes.IsSynchronized;
}
}
}

internal sealed class AttributeSortOrder : IComparer
{
internal AttributeSortOrder()
{
}

public int Compare(object first, object second)
{
XmlNode firstNode = first as XmlNode;
XmlNode secondNode = second as XmlNode;
if ((first == null || second == null)) throw new ArgumentException();
// Namespace URI decides first and local name only breaks ties, so URI "urn:a" with local name "z"
// sorts before URI "urn:b" with local name "a".
int result = string.CompareOrdinal(firstNode.NamespaceURI, secondNode.NamespaceURI);
if (result != 0) return result;
return string.CompareOrdinal(firstNode.LocalName, secondNode.LocalName);
}
}

internal sealed class NamespaceSortOrder : IComparer
{
internal NamespaceSortOrder()
{
}

public int Compare(object first, object second)
{
XmlNode firstNode = first as XmlNode;
XmlNode secondNode = second as XmlNode;
if ((first == null || second == null)) throw new ArgumentException();
// Nodes for which lmsfggxz.otxwopiu is true sort ahead of all others, and two such nodes compare
// equal.
bool firstIsDefault = lmsfggxz.otxwopiu(firstNode);
bool secondIsDefault = lmsfggxz.otxwopiu(secondNode);
if (firstIsDefault && secondIsDefault) return 0;
if (firstIsDefault) return -1;
if (secondIsDefault) return 1;
return string.CompareOrdinal(firstNode.LocalName, secondNode.LocalName);
}
}

internal sealed class NamespaceFrame
{
private Hashtable rendered = new Hashtable();
private Hashtable unrendered = new Hashtable();

internal NamespaceFrame()
{
}

internal void AddRendered(XmlAttribute attribute)
{
// Hashtable.Add throws ArgumentException if the same key is added twice to one frame.
rendered.Add(lmsfggxz.otxwopiw(attribute), attribute);
}

internal XmlAttribute GetRendered(string prefix)
{
// The Hashtable indexer yields null for an absent key, so a missing prefix returns null rather
// than throwing.
return (XmlAttribute)rendered[prefix];
}

internal void AddUnrendered(XmlAttribute attribute)
{
unrendered.Add(lmsfggxz.otxwopiw(attribute), attribute);
}

internal XmlAttribute GetUnrendered(string prefix)
{
return (XmlAttribute)unrendered[prefix];
}

internal Hashtable GetUnrendered()
{
// Returns the live table, so changes the caller makes alter this frame.
return unrendered;
}
}
