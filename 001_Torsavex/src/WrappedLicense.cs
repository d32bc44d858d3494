/*
 * Stands in for another ILicense and exposes its license data, such as dates, collections,
 * product, licensee and key, but has no property logic of its own. Every accessor and both Dispose
 * methods pass a fixed numeric id, the current instance and, for setters, the new value to
 * iovmordu.rlynaavs and return its result cast to the property type. The collection, date and
 * Sites accessors also pass their own MethodBase, while Id, Licensee, LicenseKey, Product, Type
 * and the Dispose methods pass null there. The constructor only stores the wrapped license.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Torsavex.Licensing;

internal sealed class WrappedLicense : License, ILicense
{
	/// <summary>
	/// Assigned once in the constructor and never null afterwards, because a null argument throws
	/// before the assignment.
	/// </summary>
	private ILicense innerLicense;

	public ICollection<string> Assemblies
	{
		get
		{
			// Resolving the handle against GetType().TypeHandle gives the accessor as a member of
			// the runtime type, and rlynaavs receives it alongside the id and this instance.
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (ICollection<string>)iovmordu.rlynaavs(4955689, method, this, null);
		}
	}

	public ICollection<string> Components
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (ICollection<string>)iovmordu.rlynaavs(4955954, method, this, null);
		}
	}

	public DateTime? ExpireDate
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			// The cast succeeds only if rlynaavs returns null or a boxed DateTime; any other
			// object throws InvalidCastException here.
			return (DateTime?)iovmordu.rlynaavs(4948058, method, this, null);
		}
		set
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			// The assigned value travels as the single element of a new argument array, which is
			// the pattern every setter follows.
			iovmordu.rlynaavs(4948323, method, this, new object[] { value });
		}
	}

	public DateTime? SupportExpireDate
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (DateTime?)iovmordu.rlynaavs(4948363, method, this, null);
		}
		set
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			iovmordu.rlynaavs(4948654, method, this, new object[] { value });
		}
	}

	public ICollection<Feature> Features
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (ICollection<Feature>)iovmordu.rlynaavs(4948914, method, this, null);
		}
	}

	public ICollection<Field> Fields
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (ICollection<Field>)iovmordu.rlynaavs(4949200, method, this, null);
		}
	}

	public string Id
	{
		get
		{
			// Unlike the date and collection accessors, Id hands over null in place of a
			// MethodBase.
			return (string)iovmordu.rlynaavs(4952689, null, this, null);
		}
		set
		{
			iovmordu.rlynaavs(4952126, null, this, new object[] { value });
		}
	}

	public DateTime? IssueDate
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (DateTime?)iovmordu.rlynaavs(4962168, method, this, null);
		}
		set
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			iovmordu.rlynaavs(4961879, method, this, new object[] { value });
		}
	}

	public Licensee Licensee
	{
		get
		{
			return (Licensee)iovmordu.rlynaavs(4962177, null, this, null);
		}
		set
		{
			iovmordu.rlynaavs(4962468, null, this, new object[] { value });
		}
	}

	/// <summary>
	/// Overrides the base License key with a value read through rlynaavs; there is no setter, so
	/// the key cannot be changed through this wrapper.
	/// </summary>
	public override string LicenseKey
	{
		get
		{
			return (string)iovmordu.rlynaavs(4962762, null, this, null);
		}
	}

	public Product Product
	{
		get
		{
			return (Product)iovmordu.rlynaavs(4963027, null, this, null);
		}
		set
		{
			iovmordu.rlynaavs(4963317, null, this, new object[] { value });
		}
	}

	public ICollection<Restriction> Restrictions
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			return (ICollection<Restriction>)iovmordu.rlynaavs(4963354, method, this, null);
		}
	}

	public string Type
	{
		get
		{
			return (string)iovmordu.rlynaavs(4963636, null, this, null);
		}
		set
		{
			iovmordu.rlynaavs(4963925, null, this, new object[] { value });
		}
	}

	public int? Sites
	{
		get
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			// A null Sites value is allowed, since the result is cast to int? rather than int.
			return (int?)iovmordu.rlynaavs(4964220, method, this, null);
		}
		set
		{
			MethodBase method = MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle);
			iovmordu.rlynaavs(4964225, method, this, new object[] { value });
		}
	}

	public WrappedLicense(ILicense license)
	{
		// Rejecting null here guarantees innerLicense is always set on a constructed instance.
		if (license == null)
		{
			throw new ArgumentNullException(iovmordj.rlynaauu(37773));
		}
		this.innerLicense = license;
	}

	~WrappedLicense()
	{
		// Finalization reaches rlynaavs through the private overload, with a flag computed from
		// iovmordk.rlynaauy(0) compared against zero.
		Dispose(iovmordk.rlynaauy(0) != 0);
	}

	public override void Dispose()
	{
		// Public Dispose does not go through Dispose(bool); it sends its own id with no arguments.
		iovmordu.rlynaavs(4956532, null, this, null);
	}

	private void Dispose(bool disposing)
	{
		// The flag is boxed as the only argument, so rlynaavs sees which path the call came from.
		iovmordu.rlynaavs(4956750, null, this, new object[] { disposing });
	}
}
