/*
 * Holds a hardware id and optional sku, CPU id, UUID and two include flags, and renders them as
 * one string. Text builds that string from fixed separator and label pieces and caches it, and
 * each setter clears the cache so the next read rebuilds it. Parse reads a comma-separated form in
 * which the first segment is the id and the others are key=value pairs.
 */
using System;
using System.Text;

internal sealed class HardwareId
{
	private string id;

	private string cpuId;

	private string sku;

	private string uuid;

	/// <summary>
	/// Null means the text must be rebuilt.
	/// </summary>
	private string cachedText;

	private bool includeComputerName;

	private bool includeIpAddress;

	public string Id
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
			this.cachedText = null;
		}
	}

	public string CpuId
	{
		get
		{
			return this.cpuId;
		}
		set
		{
			this.cpuId = value;
			this.cachedText = null;
		}
	}

	public string Sku
	{
		get
		{
			return this.sku;
		}
		set
		{
			this.sku = value;
			this.cachedText = null;
		}
	}

	public string Uuid
	{
		get
		{
			return this.uuid;
		}
		set
		{
			this.uuid = value;
			this.cachedText = null;
		}
	}

	public bool IncludeComputerName
	{
		set
		{
			this.includeComputerName = value;
			this.cachedText = null;
		}
	}

	public bool IncludeIpAddress
	{
		set
		{
			this.includeIpAddress = value;
			this.cachedText = null;
		}
	}

	public string Text
	{
		get
		{
			// An empty string is a valid cached result, so only null forces a rebuild.
			if (this.cachedText != null)
			{
				return this.cachedText;
			}
			StringBuilder stringBuilder = new StringBuilder();
			// A null id appends nothing.
			stringBuilder.Append(this.id);
			// A null or empty sku leaves its part out.
			if (!string.IsNullOrEmpty(this.sku))
			{
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 57595));
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 57532));
				stringBuilder.Append(this.sku);
			}
			// Here null and empty differ: null leaves the CPU part out, while an empty value is
			// still written but with a fixed placeholder in place of the value.
			if (this.cpuId != null)
			{
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 57595));
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 63463));
				stringBuilder.Append((this.cpuId.Length == 0) ? cjfovxsb.gtvsgygr("", 63178) : this.cpuId);
			}
			if (this.uuid != null)
			{
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 57595));
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 62799));
				stringBuilder.Append((this.uuid.Length == 0) ? cjfovxsb.gtvsgygr("", 60172) : this.uuid);
			}
			if (this.includeComputerName)
			{
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 60193));
			}
			if (this.includeIpAddress)
			{
				stringBuilder.Append(cjfovxsb.gtvsgygr("", 59494));
			}
			string str;
			this.cachedText = (str = stringBuilder.ToString());
			return str;
		}
	}

	/// <summary>
	/// Example: "ABC, k=v" gives Id "ABC" and checks key "k" against the known names. Keys whose
	/// names are unknown are skipped without error.
	/// </summary>
	public static HardwareId Parse(string value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 57763));
		}
		if (value.Length == 0)
		{
			throw new ArgumentException(cjfovxsb.gtvsgygr("", 61874));
		}
		HardwareId hardwareId = new HardwareId();
		string[] array = value.Split(new char[]
		{
			','
		});
		for (int num = 0; num < array.Length; num++)
		{
			// Each segment is trimmed, but the key and value around '=' are not trimmed again, so
			// "a = b" keeps its inner spaces.
			string p = array[num].Trim();
			if (num == 0)
			{
				hardwareId.Id = p;
			}
			else
			{
				string[] array2 = p.Split(new char[]
				{
					'='
				});
				// Exactly one '=' is allowed: "a=b=c" gives three parts and throws, and so does an
				// empty segment from "ABC,,x" or a trailing comma.
				if (array2.Length != 2)
				{
					throw new ArgumentException(cjfovxsb.gtvsgygr("", 61420));
				}
				// Keys are matched without regard to case.
				string key = array2[0].ToLowerInvariant();
				if (key == cjfovxsb.gtvsgygr("", 61801))
				{
					hardwareId.Sku = array2[1];
				}
				else if (key == cjfovxsb.gtvsgygr("", 60606) || key == cjfovxsb.gtvsgygr("", 59514))
				{
					// Either of two key names sets the CPU id.
					hardwareId.CpuId = array2[1];
				}
				else if (key == cjfovxsb.gtvsgygr("", 59158))
				{
					hardwareId.Uuid = array2[1];
				}
				else if (key == cjfovxsb.gtvsgygr("", 59805))
				{
					string flag = array2[1];
					// The flag is true only when the value equals a fixed string, ignoring case;
					// any other value sets it false.
					hardwareId.IncludeComputerName = cjfovxsb.gtvsgygr("", 60053).Equals(flag, StringComparison.OrdinalIgnoreCase);
				}
				else if (key == cjfovxsb.gtvsgygr("", 58433))
				{
					string flag2 = array2[1];
					hardwareId.IncludeIpAddress = cjfovxsb.gtvsgygr("", 60299).Equals(flag2, StringComparison.OrdinalIgnoreCase);
				}
			}
		}
		return hardwareId;
	}

	/// <summary>
	/// Leaves every field null so that Parse can fill them in.
	/// </summary>
	internal HardwareId()
	{
	}

	public HardwareId(string id)
	{
		if (id == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 62912));
		}
		this.id = id;
	}

	public HardwareId(string id, string sku)
	{
		if (id == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59028));
		}
		this.id = id;
		this.sku = sku;
	}

	public override string ToString()
	{
		return this.Text;
	}
}
