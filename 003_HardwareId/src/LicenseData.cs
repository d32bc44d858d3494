/*
 * Holds license fields tied to the license text it was built from, which Source exposes. Reading
 * ExpirationDate, VolumeSerialNo or SystemId first passes this object and a two-item array to each
 * handler's xulsxjdg. That array holds the source text and a field label. Content and Name are
 * read without notifying anyone.
 */
using System;
using System.Collections.Generic;

internal sealed class LicenseData : xcjfowck
{
	private string content;

	private string source;

	private string name;

	private DateTime? expirationDate;

	private byte[] volumeSerialNo;

	private byte[] systemId;

	public string Content
	{
		get
		{
			return content;
		}
		set
		{
			content = value;
		}
	}

	public string Source => source;

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public DateTime? ExpirationDate
	{
		get
		{
			NotifyHandlers(source, "licenseData.License.ExpirationDate");
			return expirationDate;
		}
		set
		{
			expirationDate = value;
		}
	}

	public byte[] VolumeSerialNo
	{
		get
		{
			NotifyHandlers(source, "licenseData.License.VolumeSerialNo");
			// The stored array itself is returned, so a caller that changes its bytes changes this
			// object's value.
			return volumeSerialNo;
		}
		set
		{
			volumeSerialNo = value;
		}
	}

	public byte[] SystemId
	{
		get
		{
			NotifyHandlers(source, "licenseData.License.SystemId");
			return systemId;
		}
		set
		{
			systemId = value;
		}
	}

	private List<xcjfowcj> handlers = new List<xcjfowcj>();

	/// <summary>
	/// Leaves source null; only the public constructor assigns it.
	/// </summary>
	protected LicenseData()
	{
	}

	public LicenseData(string licenseContent)
		: this()
	{
		if (licenseContent == null)
		{
			throw new ArgumentNullException("license_content");
		}
		source = licenseContent;
	}

	public void AddHandler(xcjfowcj handler)
	{
		if (handler == null)
		{
			throw new ArgumentNullException("event_handler");
		}
		handlers.Add(handler);
	}

	public void RemoveHandler(xcjfowcj handler)
	{
		if (handler == null)
		{
			throw new ArgumentNullException("event_handler");
		}
		handlers.Remove(handler);
	}

	/// <summary>
	/// Handlers run in the order they were added, once per registration, so a handler added twice
	/// runs twice. A handler that adds or removes handlers during the loop makes the enumerator
	/// throw InvalidOperationException.
	/// </summary>
	public void NotifyHandlers(params object[] args)
	{
		using (List<xcjfowcj>.Enumerator enumerator = handlers.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.xulsxjdg(this, args);
			}
		}
	}
}
