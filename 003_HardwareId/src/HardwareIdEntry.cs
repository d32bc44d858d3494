using System;

/// <summary>
/// Pairs a name with a hardware id parsed from a line such as "box, ABC, k=v". The text up to the
/// first comma, trimmed, becomes the name, and everything after it goes to HardwareId.Parse.
/// </summary>
internal sealed class HardwareIdEntry
{
	private string name;

	private HardwareId hardwareId;

	private string cachedText;

	public string Name
	{
		set
		{
			this.name = value;
			this.cachedText = null;
		}
	}

	public HardwareId HardwareId
	{
		get
		{
			return this.hardwareId;
		}
		set
		{
			this.hardwareId = value;
			this.cachedText = null;
		}
	}

	public static HardwareIdEntry Parse(string value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58457));
		}
		if (value.Length == 0)
		{
			throw new ArgumentException(cjfovxsb.gtvsgygr("", 61672));
		}
		HardwareIdEntry entry = new HardwareIdEntry();
		int num = value.IndexOf(',');
		// A line with no comma has no hardware id part and is rejected.
		if (num == -1)
		{
			throw new ArgumentException(cjfovxsb.gtvsgygr("", 59818));
		}
		entry.Name = value.Substring(0, num).Trim();
		// The rest of the line is not trimmed here, because HardwareId.Parse trims each segment.
		entry.HardwareId = HardwareId.Parse(value.Substring(num + 1));
		return entry;
	}

	internal HardwareIdEntry()
	{
	}
}
