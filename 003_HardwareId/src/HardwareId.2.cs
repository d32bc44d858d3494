using System;

internal sealed class HardwareId
{
	private byte[] salt;

	private int options;

	public byte[] Salt
	{
		get
		{
			return salt;
		}
		set
		{
			salt = value;
		}
	}

	public int Options
	{
		get
		{
			return options;
		}
		set
		{
			options = value;
		}
	}

	public HardwareId()
	{
		Options = 32;
	}

	public HardwareId(int options)
	{
		Options = options;
	}

	public static HardwareId FromSettings()
	{
		int flags = 0;
		xcjfowcu settings = GetSettings();
		if (!string.IsNullOrEmpty(settings.wyptfgfn))
		{
			flags |= 0x40;
		}
		if (!string.IsNullOrEmpty(settings.wyptfgfu))
		{
			flags |= 1;
		}
		if (!string.IsNullOrEmpty(settings.wyptfggb))
		{
			flags |= 8;
		}
		if (!string.IsNullOrEmpty(settings.wyptfggc))
		{
			flags |= 0x10;
		}
		if (flags == 0 && xcjfowhb.ujfhqgsa(settings.wyptfgfz))
		{
			flags |= 2;
		}
		if (flags == 0 && xcjfowhb.ujfhqgsa(settings.wyptfgga))
		{
			flags |= 4;
		}
		if (flags == 0 && !string.IsNullOrEmpty(settings.wyptfgfm))
		{
			flags |= 0x20;
		}
		if (flags == 0)
		{
			throw new InvalidOperationException("Please initialize Hardware ID library first.");
		}
		return new HardwareId(flags);
	}

	public string GetCode(int groupLength = 5)
	{
		return xcjfowgo.agfkawbn(BuildCode(Options, Salt), groupLength);
	}

	public static bool Validate(string code)
	{
		if (string.IsNullOrEmpty(code))
		{
			throw new ArgumentException("Code format is invalid.");
		}
		xcjfowcu settings = GetSettings();
		int intFromCode = xcjfowgo.agfkawbk(code);
		byte[] saltFromCode = xcjfowgo.agfkawbl(code);
		byte[] identityCode = xcjfowgo.agfkawbo(settings, intFromCode, saltFromCode);
		return xcjfowgo.agfkawbm(code, identityCode, saltFromCode);
	}

	private string BuildCode(int codeOptions, byte[] codeSalt)
	{
		byte[] identityCode = xcjfowgo.agfkawbo(GetSettings(), codeOptions, codeSalt);
		return xcjfowgo.agfkawbj(codeOptions, identityCode, codeSalt);
	}

	private static xcjfowcu GetSettings()
	{
		xcjfowcu settings = (xcjfowcu)ServiceRegistry.Instance.Resolve(typeof(xcjfowcu));
		if (settings == null)
		{
			throw new InvalidOperationException("Please initialize Hardware ID library first.");
		}
		return settings;
	}
}
