/*
 * Holds the parts of an assembly identity (name, version, culture, public key token and two
 * flags), builds a display string from them on demand, and parses such a string back into a new
 * instance. Every setter clears the cached fullName, so the next read of FullName or ToString
 * rebuilds the text from the current fields. Parse starts from the empty constructor, takes the
 * first comma-separated part as the name and routes each later key=value part through the same
 * setters.
 */
using System;
using System.Text;

internal sealed class AssemblyIdentity
{
	private string name;
	private string culture;
	private string version;
	private string publicKeyToken;
	/// <summary>
	/// Null means the string must be rebuilt, which is why every setter resets it.
	/// </summary>
	private string fullName;
	private bool isRetargetable;
	private bool isWindowsRuntime;

	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
			this.fullName = null;
		}
	}

	public string Culture
	{
		get
		{
			return this.culture;
		}
		set
		{
			this.culture = value;
			this.fullName = null;
		}
	}

	public string Version
	{
		get
		{
			return this.version;
		}
		set
		{
			this.version = value;
			this.fullName = null;
		}
	}

	public string PublicKeyToken
	{
		get
		{
			return this.publicKeyToken;
		}
		set
		{
			this.publicKeyToken = value;
			this.fullName = null;
		}
	}

	/// <summary>
	/// Write-only; the value is read only when FullName is built.
	/// </summary>
	public bool IsRetargetable
	{
		set
		{
			this.isRetargetable = value;
			this.fullName = null;
		}
	}

	public bool IsWindowsRuntime
	{
		set
		{
			this.isWindowsRuntime = value;
			this.fullName = null;
		}
	}

	public string FullName
	{
		get
		{
			if (this.fullName != null)
			{
				return this.fullName;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.name);
			// Version is skipped when null or empty, while culture and token below are appended
			// whenever they are non-null.
			if (!string.IsNullOrEmpty(this.version))
			{
				stringBuilder.Append("\",.. kIêeP..nêC..FP..TS..");
				stringBuilder.Append(this.version);
			}
			if (this.culture != null)
			{
				stringBuilder.Append("\",.. kIêeP..nêC..ãS.. \"");
				stringBuilder.Append((this.culture.Length == 0) ? ",.. çD.." : this.culture);
			}
			if (this.publicKeyToken != null)
			{
				stringBuilder.Append("\",.. kIêeP..nêC..ØU.. \"");
				stringBuilder.Append((this.publicKeyToken.Length == 0) ? ",.. فW" : this.publicKeyToken);
			}
			if (this.isRetargetable)
			{
				stringBuilder.Append("\",.. kIÄèyP..NëC..±b..");
			}
			if (this.isWindowsRuntime)
			{
				stringBuilder.Append("\",.. kIÄèSP..NëC..Ã0..");
			}
			string result = stringBuilder.ToString();
			// Stored before returning so later reads reuse it until a setter clears it.
			this.fullName = result;
			return result;
		}
	}

	/// <summary>
	/// Leaves every field null, including name; Parse fills it through the setters.
	/// </summary>
	internal AssemblyIdentity()
	{
	}

	public AssemblyIdentity(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(",.. \\Jìt`#..ÚLÝz..");
		}
		this.name = name;
	}

	public AssemblyIdentity(string name, string version)
	{
		if (name == null)
		{
			throw new ArgumentNullException(",.. \\Jìt`#..żLªz..");
		}
		this.name = name;
		this.version = version;
	}

	public static AssemblyIdentity Parse(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(qqdebwev.pgnfnahx("", 57721));
		}
		if (text.Length == 0)
		{
			throw new ArgumentException(qqdebwev.pgnfnahx("", 59663));
		}
		AssemblyIdentity identity = new AssemblyIdentity();
		string[] parts = text.Split(new char[] { ',' });
		for (int i = 0; i < parts.Length; i++)
		{
			// Only the whole part is trimmed, so spaces around '=' remain inside the key or value,
			// and a padded key matches no branch and is ignored.
			string part = parts[i].Trim();
			if (i == 0)
			{
				// The first part is the name even when empty, as in ",x=y".
				identity.Name = part;
				continue;
			}
			string[] pair = part.Split(new char[] { '=' });
			// Any later part without exactly one '=' fails the whole parse, so a value that itself
			// holds '=' is rejected.
			if (pair.Length != 2)
			{
				throw new ArgumentException(qqdebwev.pgnfnahx("", 58873));
			}
			// Unknown keys are skipped silently, and a repeated key overwrites the earlier value.
			string key = pair[0].ToLowerInvariant();
			if (key == qqdebwev.pgnfnahx("", 59889))
			{
				identity.Version = pair[1];
			}
			else if (key == qqdebwev.pgnfnahx("", 62956) || key == qqdebwev.pgnfnahx("", 60542))
			{
				identity.Culture = pair[1];
			}
			else if (key == qqdebwev.pgnfnahx("", 63011))
			{
				identity.PublicKeyToken = pair[1];
			}
			else if (key == qqdebwev.pgnfnahx("", 57691))
			{
				// True only when the value equals the fixed text ignoring case; any other value
				// sets false.
				identity.IsRetargetable = qqdebwev.pgnfnahx("", 60633).Equals(pair[1], StringComparison.OrdinalIgnoreCase);
			}
			else if (key == qqdebwev.pgnfnahx("", 60603))
			{
				identity.IsWindowsRuntime = qqdebwev.pgnfnahx("", 60157).Equals(pair[1], StringComparison.OrdinalIgnoreCase);
			}
		}
		return identity;
	}

	public override string ToString()
	{
		return FullName;
	}
}
