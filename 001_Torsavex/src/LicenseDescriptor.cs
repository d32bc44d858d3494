/*
 * Holds a diagnostic-style descriptor made of an id plus optional function, object and detail
 * parts, and renders them into one cached text line. Parse builds a descriptor from a
 * comma-separated string, and each property setter clears the cached text so the next Text read
 * rebuilds it.
 */
#region Importing required namespaces

using System;
using System.Text;

#endregion

sealed class LicenseDescriptor
{
	private string _context;
	private string _object;
	private string _function;
	private string _detail;
	/// <summary>
	/// Cached result of Text; null means it must be rebuilt, so every setter sets it back to null.
	/// </summary>
	private string _fullMessage;

	public string Id
	{
		get
		{
			return this._context;
		}
		set
		{
			this._context = value;
			this._fullMessage = null;
		}
	}

	public string Owner
	{
		get
		{
			return this._object;
		}
		set
		{
			this._object = value;
			this._fullMessage = null;
		}
	}

	public string Signature
	{
		get
		{
			return this._function;
		}
		set
		{
			this._function = value;
			this._fullMessage = null;
		}
	}

	public string Features
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			this._fullMessage = null;
		}
	}

	public string Text
	{
		get
		{
			// The string is built at most once per change; after that, reads return the same
			// instance until a setter clears the cache.
			if (this._fullMessage == null)
			{
				StringBuilder sb = new StringBuilder();

				sb.Append(this._context);

				// A null or empty function adds nothing. A present but empty object or detail
				// prints "<empty>", so an empty value can be told apart from a missing one.
				if (!string.IsNullOrEmpty(this._function))
				{
					sb.Append("::");
					sb.Append(this._function);
				}

				if (this._object != null)
				{
					sb.Append(":[");
					sb.Append(this._object.Length == 0 ? "<empty>" : this._object);
				}

				if (this._detail != null)
				{
					sb.Append(": ");
					sb.Append(this._detail.Length == 0 ? "<empty>" : this._detail);
				}

				// For example, Id "Ctx", function "F" and detail "" give "Ctx::F: <empty>".
				this._fullMessage = sb.ToString();
			}

			return this._fullMessage;
		}
	}

	public static LicenseDescriptor Parse(string data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}

		if (data.Length == 0)
		{
			throw new ArgumentException("Invalid message");
		}

		LicenseDescriptor diagnosticMessage = new LicenseDescriptor();

		// The first segment is always the id. Later segments must be name=value pairs. A trailing
		// comma leaves an empty segment, which has no '=' and throws.
		string[] messages = data.Split(new char[]{','});

		for (int ri = 0; ri < messages.Length; ri++)
		{
			string message = messages[ri].Trim();

			if (ri == 0)
			{
				diagnosticMessage.Id = message;
			}
			else
			{
				string[] namevalue = message.Split(new char[]{'='});

				if (namevalue.Length != 2)
				{
					throw new ArgumentException("Diagnostic message must have one and only one context information, one function name information and one report information");
				}

				// Only the name is lowercased, and neither part is trimmed, so "function = F" does
				// not match. Unknown names are silently ignored.
				string name = namevalue[0].ToLowerInvariant();

				if (name == "object")
				{
					diagnosticMessage.Owner = namevalue[1];
				}
				else if (name == "function")
				{
					diagnosticMessage.Signature = namevalue[1];
				}
				else if (name == "detail")
				{
					diagnosticMessage.Features = namevalue[1];
				}
			}
		}

		return diagnosticMessage;
	}

	internal LicenseDescriptor()
	{
	}

	public LicenseDescriptor(string context)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}

		this._context = context;
	}

	public LicenseDescriptor(string context, string function)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}

		this._context = context;
		this._function = function;
	}

	public override string ToString()
	{
		return this.Text;
	}
}
