/*
 * Reads a Restriction from an XML node for a given LicenseContext, type and instance, with every
 * method forwarding its arguments to CallDispatcher.Invoke under its own key and casting the
 * result. Two static hashtables sit alongside helpers that get, set and test per-type
 * LicenseRestrictionProvider entries. The nested RestrictionFromXml factory carries the reading
 * context.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using Torsavex.Licensing;

internal sealed class RestrictionRegistry
{
	private static Hashtable providers;
	private static Hashtable providers2;

	/// <summary>
	/// The constructor is private, so the class is used only through its static members.
	/// </summary>
	private RestrictionRegistry() { }

	private static LicenseRestrictionProvider GetCachedProvider(Type type)
	{
		return (LicenseRestrictionProvider)CallDispatcher.Invoke("\uE069", new object[] { type });
	}

	private static bool IsSupported(Type type)
	{
		return (bool)CallDispatcher.Invoke("\uE06A", new object[] { type });
	}

	private static LicenseRestrictionProvider GetCachedProvider2(Type type)
	{
		return (LicenseRestrictionProvider)CallDispatcher.Invoke("\uE06B", new object[] { type });
	}

	private static void SetCachedProvider2(Type type, LicenseRestrictionProvider provider)
	{
		CallDispatcher.Invoke("\uE06C", new object[] { type, provider });
	}

	public static Restriction ReadRestriction(XmlNode restrictionNode, LicenseContext context, Type type, object instance)
	{
		return (Restriction)CallDispatcher.Invoke("\uE06D", new object[] { restrictionNode, context, type, instance });
	}

	private static Restriction ReadRestrictionCore(XmlNode restrictionNode, LicenseContext context, Type type, object instance)
	{
		return (Restriction)CallDispatcher.Invoke("\uE06E", new object[] { restrictionNode, context, type, instance });
	}

	/// <summary>
	/// Captures the node, license context, type and instance at construction, so
	/// CreateRestrictionCore needs only a restriction name.
	/// </summary>
	private class RestrictionFromXml : RestrictionFactoryBase
	{
		private XmlNode node;
		private LicenseContext context;
		private Type type;
		private object instance;

		public RestrictionFromXml(XmlNode node, LicenseContext context, Type type, object instance)
		{
			this.node = node;
			this.context = context;
			this.type = type;
			this.instance = instance;
		}

		public override Restriction CreateRestrictionCore(string name)
		{
			return (Restriction)CallDispatcher.Invoke("\uE06F", new object[] { this, name });
		}
	}
}
