using System;

namespace Torsavex.Licensing
{
internal sealed class HardwareId
{
	private byte[] salt;

	private HardwareComponents options;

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

	public HardwareComponents Options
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
		Options = HardwareComponents.SystemName;
	}

	public HardwareId(HardwareComponents options)
	{
		Options = options;
	}

	public static HardwareId FromSettings()
	{
		HardwareComponents flags = 0;
		ISystemInformation settings = GetSettings();
		if (!string.IsNullOrEmpty(settings.ProcessorId))
		{
			flags |= HardwareComponents.Cpu;
		}
		if (!string.IsNullOrEmpty(settings.MotherboardSerialNumber))
		{
			flags |= HardwareComponents.Motherboard;
		}
		if (!string.IsNullOrEmpty(settings.BiosSerialNumber))
		{
			flags |= HardwareComponents.Bios;
		}
		if (flags == 0 && !settings.EthernetCards.IsNullOrEmpty())
		{
			flags |= HardwareComponents.Ethernet;
		}
		if (flags == 0 && !settings.DiskSerialNumbers.IsNullOrEmpty())
		{
			flags |= HardwareComponents.Disk;
		}
		if (flags == 0 && !string.IsNullOrEmpty(settings.SystemName))
		{
			flags |= HardwareComponents.SystemName;
		}
		if (flags == 0)
		{
			throw new InvalidOperationException("Please initialize Hardware ID library first.");
		}
		return new HardwareId(flags);
	}

	public string ToMachineKey(int groupLength = 5)
	{
		return KeyCodec.SplitIntoGroups(BuildCode(Options, Salt), groupLength);
	}

	public static bool IsValid(string code)
	{
		if (string.IsNullOrEmpty(code))
		{
			throw new ArgumentException("Code format is invalid.");
		}
		ISystemInformation settings = GetSettings();
		int intFromCode = KeyCodec.ParseKeyValue(code);
		byte[] saltFromCode = KeyCodec.HexToBytes(code);
		byte[] identityCode = KeyCodec.BuildHardwareKey(settings, (HardwareComponents)intFromCode, saltFromCode);
		return KeyCodec.ValidateKey(code, identityCode, saltFromCode);
	}

	private string BuildCode(HardwareComponents codeOptions, byte[] codeSalt)
	{
		byte[] identityCode = KeyCodec.BuildHardwareKey(GetSettings(), codeOptions, codeSalt);
		return KeyCodec.EncodeKey((int)codeOptions, identityCode, codeSalt);
	}

	private static ISystemInformation GetSettings()
	{
		ISystemInformation settings = (ISystemInformation)LicenseServices.Current.GetService(typeof(ISystemInformation));
		if (settings == null)
		{
			throw new InvalidOperationException("Please initialize Hardware ID library first.");
		}
		return settings;
	}
}
}
