/*
 * Plain mutable record of five strings and a byte array, each with an unchecked get/set property,
 * so any of them may be null; Data returns the stored array itself, so callers' changes show
 * through.
 */
using System;

internal sealed class RecordInfo
{
	private string name;

	private string version;

	private string code;

	private string text;

	private string tag;

	private byte[] data;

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

	public string Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public string Code
	{
		get
		{
			return code;
		}
		set
		{
			code = value;
		}
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public string Tag
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}

	public byte[] Data
	{
		get
		{
			return data;
		}
		set
		{
			data = value;
		}
	}
}
