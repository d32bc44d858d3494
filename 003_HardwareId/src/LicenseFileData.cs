/*
 * Uses the same handler pattern for a license file: Source holds the file path passed to the
 * constructor. Reading Content or LicenseId notifies each handler with that path and a field label
 * before the value is returned.
 */
using System;
using System.Collections.Generic;

internal sealed class LicenseFileData : xcjfowck
{
	private string content;

	private string source;

	private string licenseId;

	public string Content
	{
		get
		{
			NotifyHandlers(source, "licenseFileData.Content");
			return content;
		}
		set
		{
			content = value;
		}
	}

	public string Source => source;

	public string LicenseId
	{
		get
		{
			NotifyHandlers(source, "licenseFileData.LicenseId");
			return licenseId;
		}
		set
		{
			licenseId = value;
		}
	}

	private List<xcjfowcj> handlers = new List<xcjfowcj>();

	protected LicenseFileData()
	{
	}

	public LicenseFileData(string filePath)
		: this()
	{
		if (filePath == null)
		{
			throw new ArgumentNullException("file_path");
		}
		source = filePath;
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
		// Removes only the first matching entry; removing a handler that was never added does
		// nothing.
		handlers.Remove(handler);
	}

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
