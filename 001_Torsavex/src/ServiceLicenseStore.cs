/*
 * Holds a user key, a license token, license key bytes and a failed-attempt counter as plain
 * settable properties. Save and Load each pass this instance to tpiafpag.dxjhsevk with their own
 * identifier, and IsLoaded reflects UserKey only.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Torsavex.Licensing;

internal sealed class ServiceLicenseStore : tpiafoqa, IServiceLicenseStore
{
	private string userKey;

	private string licenseToken;

	private byte[] licenseKey;

	private int failedAttempts;

	public string UserKey
	{
		get
		{
			return userKey;
		}
		set
		{
			userKey = value;
		}
	}

	public string LicenseToken
	{
		get
		{
			return licenseToken;
		}
		set
		{
			licenseToken = value;
		}
	}

	public byte[] LicenseKey
	{
		get
		{
			return licenseKey;
		}
		set
		{
			licenseKey = value;
		}
	}

	public int NumberOfFailedAttempts
	{
		get
		{
			return failedAttempts;
		}
		set
		{
			failedAttempts = value;
		}
	}

	/// <summary>
	/// Only UserKey is checked, so a store that has a token and a key but no user key still reports
	/// not loaded.
	/// </summary>
	public bool IsLoaded => UserKey != null;

	public void Save()
	{
		tpiafpag.dxjhsevk(6670811, (MethodBase)null, this, (object[])null);
	}

	public void Load()
	{
		tpiafpag.dxjhsevk(6678005, (MethodBase)null, this, (object[])null);
	}
}
