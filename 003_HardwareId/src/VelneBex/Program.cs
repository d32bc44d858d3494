/*
 * Builds and checks license keys tied to one machine. ComputeHardwareKey reduces the chosen
 * hardware identifiers to a 16-byte key. GenerateKey turns that key, an integer value and optional
 * payload bytes into text, and VerifyKey rebuilds the same bytes from a key to recheck it. A key
 * reads as one alphabet character per hardware byte, four characters for the masked value, two per
 * payload byte, then five check characters drawn from a SeededHash of the preceding bytes.
 * ExtractValue and ExtractPayload read parts back by fixed offsets, and FormatKey inserts dashes,
 * which every reader strips first.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VelneBex
{
	internal static class LicenseKeyCodec
	{
		/// <summary>
		/// Every key character is drawn from this string; its length is the modulus for character
		/// indices and the base passed to BaseEncoding.
		/// </summary>
		private static readonly string Alphabet;
		/// <summary>
		/// Has 100 entries, indexed by a hardware byte modulo the table length; each entry supplies
		/// four bytes to mix into that hardware byte.
		/// </summary>
		private static readonly int[] Table;

		public static string GenerateKey(int value, byte[] hardwareKey, byte[] payload)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int tableLength = LicenseKeyCodec.Table.Length;
			int alphabetLength = LicenseKeyCodec.Alphabet.Length;
			if (payload == null)
			{
				payload = new byte[0];
			}
			byte[] array = new byte[hardwareKey.Length + 4 + payload.Length];
			int i = 0;
			while (i < hardwareKey.Length)
			{
				int current = (int)hardwareKey[i];
				int entry = LicenseKeyCodec.Table[current % tableLength];
				// & binds tighter than ^, so each part is the hardware byte XORed with one byte of
				// the table entry, from the low byte for part0 to the high byte for part3.
				int part0 = current ^ entry & 255;
				int part1 = current ^ entry >> 8 & 255;
				int part2 = current ^ entry >> 16 & 255;
				int part3 = current ^ entry >> 24 & 255;
				// The mix is cast to a byte before the modulo, so the index stays within 0 to
				// alphabetLength-1.
				int index = (byte)((part0 | part1) ^ (part2 | part3)) % alphabetLength;
				char c = LicenseKeyCodec.Alphabet[index];
				// The buffer keeps the character's low byte, not the hardware byte, so VerifyKey
				// and ExtractValue can rebuild it from the key text alone.
				array[i] = (byte)((int)c & 255);
				stringBuilder.Append(c);
				i++;
			}
			// The low 20 bits of the first four hardware characters mask the value, which needs at
			// least four hardware bytes; ExtractValue recomputes the mask from the key and XORs
			// again to undo it.
			int num9 = BitConverter.ToInt32(array, 0) & 1048575;
			// PadLeft only widens, so the masked value must encode in at most four characters for
			// the loop below and ExtractValue to round-trip it.
			string text = BaseEncoding.Encode(value ^ num9, LicenseKeyCodec.Alphabet).PadLeft(4, LicenseKeyCodec.Alphabet[0]);
			int j = 0;
			while (j < 4)
			{
				char c2 = text[j];
				array[i + j] = (byte)((int)c2 & 255);
				stringBuilder.Append(c2);
				j++;
			}
			for (int k = 0; k < payload.Length; k++)
			{
				byte b = payload[k];
				// Raw payload bytes enter the hashed buffer, while the key text carries each byte
				// as two encoded characters.
				array[i + 4 + k] = b;
				string text2 = BaseEncoding.Encode(b, LicenseKeyCodec.Alphabet).PadLeft(2, LicenseKeyCodec.Alphabet[0]);
				stringBuilder.Append(text2);
			}
			SeededHash seededHash = new SeededHash(531495873);
			byte[] array2 = seededHash.ComputeHash(array, 0, array.Length);
			// Hash bytes 0, 4, 9, 13 and 15 pick the check characters, so the hash must return at
			// least 16 bytes; VerifyKey compares them against the last five positions.
			stringBuilder.Append(LicenseKeyCodec.Alphabet[array2[0] % alphabetLength]);
			stringBuilder.Append(LicenseKeyCodec.Alphabet[array2[4] % alphabetLength]);
			stringBuilder.Append(LicenseKeyCodec.Alphabet[array2[9] % alphabetLength]);
			stringBuilder.Append(LicenseKeyCodec.Alphabet[array2[13] % alphabetLength]);
			stringBuilder.Append(LicenseKeyCodec.Alphabet[array2[15] % alphabetLength]);
			return stringBuilder.ToString();
		}

		public static int ExtractValue(string key)
		{
			key = key.Replace("-", string.Empty);
			// 25 is the shortest key for a 16-byte hardware key: 16 hardware characters, 4 value
			// characters and 5 check characters. -1 marks a key that is too short or a value that
			// fails to decode.
			if (key.Length < 25)
			{
				int result = -1;
				return result;
			}
			byte[] array = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				char c = key[i];
				array[i] = (byte)((int)c & 255);
			}
			int num2 = BitConverter.ToInt32(array, 0) & 1048575;
			int encoded;
			// Offset 16 assumes the 16-character hardware part that a 16-byte key from
			// HashComponents produces.
			if (!BaseEncoding.TryDecode(key.Substring(16, 4), LicenseKeyCodec.Alphabet, out encoded))
			{
				return -1;
			}
			return encoded ^ num2;
		}

		public static byte[] ExtractPayload(string key)
		{
			key = key.Replace("-", string.Empty);
			// Everything between offset 20 and the five check characters is payload; a
			// 29-character key leaves 4 characters, decoded into 2 bytes, and an odd or empty span
			// gives an empty array.
			int length = key.Length - 25;
			if (length <= 0 || length % 2 != 0)
			{
				return new byte[0];
			}
			byte[] array = new byte[length / 2];
			string text = key.Substring(20, length);
			for (int i = 0; i < text.Length; i += 2)
			{
				int b;
				// A pair that fails to decode leaves its byte at zero.
				if (BaseEncoding.TryDecode(text.Substring(i, 2), LicenseKeyCodec.Alphabet, out b))
				{
					array[i / 2] = (byte)b;
				}
			}
			return array;
		}

		public static bool VerifyKey(string key, byte[] hardwareKey, byte[] payload)
		{
			key = key.Replace("-", string.Empty);
			if (key.Length < 25)
			{
				return false;
			}
			if (payload == null)
			{
				payload = new byte[0];
			}
			int num = LicenseKeyCodec.Table.Length;
			int num2 = LicenseKeyCodec.Alphabet.Length;
			// Rebuilds the buffer GenerateKey hashed: hardware character bytes, the key's own four
			// value characters, then the caller's payload.
			byte[] array = new byte[hardwareKey.Length + 4 + payload.Length];
			for (int i = 0; i < hardwareKey.Length; i++)
			{
				int num3 = (int)hardwareKey[i];
				int entry = LicenseKeyCodec.Table[num3 % num];
				int part0 = num3 ^ entry & 255;
				int num4 = num3 ^ entry >> 8 & 255;
				int num5 = num3 ^ entry >> 16 & 255;
				int num6 = num3 ^ entry >> 24 & 255;
				int index = (byte)((part0 | num4) ^ (num5 | num6)) % num2;
				char c = LicenseKeyCodec.Alphabet[index];
				// Each recomputed hardware character must match the key, so a key made for other
				// hardware is rejected before any hashing.
				if (c != key[i])
				{
					return false;
				}
				array[i] = (byte)((int)c & 255);
			}
			for (int j = 0; j < 4; j++)
			{
				array[hardwareKey.Length + j] = (byte)((int)key[hardwareKey.Length + j] & 255);
			}
			// The caller's payload is hashed, not the payload encoded in the key, so the check
			// characters tie the key to the expected payload.
			for (int k = 0; k < payload.Length; k++)
			{
				array[hardwareKey.Length + 4 + k] = payload[k];
			}
			SeededHash seededHash = new SeededHash(531495873);
			byte[] array2 = seededHash.ComputeHash(array, 0, array.Length);
			// Check characters are read from the end, so they are found whatever the payload
			// length.
			int num7 = key.Length;
			if (LicenseKeyCodec.Alphabet[array2[0] % num2] != key[num7 - 5])
			{
				return false;
			}
			if (LicenseKeyCodec.Alphabet[array2[4] % num2] != key[num7 - 4])
			{
				return false;
			}
			if (LicenseKeyCodec.Alphabet[array2[9] % num2] != key[num7 - 3])
			{
				return false;
			}
			if (LicenseKeyCodec.Alphabet[array2[13] % num2] != key[num7 - 2])
			{
				return false;
			}
			if (LicenseKeyCodec.Alphabet[array2[15] % num2] != key[num7 - 1])
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// With "ABCDEFGHIJ" and groupSize 4, i=0 and i=4 take full groups and i=8 takes the
		/// remaining "IJ", giving "ABCD-EFGH-IJ"; a group size of zero returns the input unchanged.
		/// </summary>
		public static string FormatKey(string item, int groupSize)
		{
			if (item == null)
			{
				throw new ArgumentNullException(@"Item");
			}
			if (groupSize < 0)
			{
				throw new ArgumentOutOfRangeException(@"GroupSize", @"Cannot not be a negative value.");
			}
			if (groupSize == 0)
			{
				return item;
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < item.Length; i += groupSize)
			{
				if (i != 0)
				{
					stringBuilder.Append('-');
				}
				if (i + groupSize < item.Length)
				{
					stringBuilder.Append(item.Substring(i, groupSize));
				}
				else
				{
					stringBuilder.Append(item.Substring(i, item.Length - i));
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Each bit of components selects one identifier: 1 processor, 2 MAC addresses, 4 disk
		/// serials, 8 motherboard, 16 BIOS, 32 machine name. Any selected identifier that is empty
		/// throws.
		/// </summary>
		public static byte[] ComputeHardwareKey(HardwareInfo hardwareInfo, int components, byte[] salt)
		{
			string text = hardwareInfo.ProcessorId;
			List<string> list = new List<string>();
			if ((components & 1) == 1)
			{
				if (text.Length == 0)
				{
					throw new InvalidOperationException(@"ChecksumAlgorithm32 cannot be empty");
				}
				list.Add(text);
			}
			if ((components & 2) == 2)
			{
				string[] array = hardwareInfo.MacAddresses;
				if (array.Length == 0)
				{
					throw new InvalidOperationException(@"ChecksumAlgorithm64 cannot be empty");
				}
				list.AddRange(array);
			}
			if ((components & 4) == 4)
			{
				string[] array2 = hardwareInfo.DiskSerials;
				if (array2.Length == 0)
				{
					throw new InvalidOperationException(@"ChecksumAlgorithm128 cannot be empty");
				}
				list.AddRange(array2);
			}
			if ((components & 8) == 8)
			{
				string text2 = hardwareInfo.MotherboardSerial;
				if (text2.Length == 0)
				{
					throw new InvalidOperationException(StringTable.Get("", 60492));
				}
				list.Add(text2);
			}
			if ((components & 16) == 16)
			{
				string text3 = hardwareInfo.BiosSerial;
				if (text3.Length == 0)
				{
					throw new InvalidOperationException(StringTable.Get("", 61254));
				}
				list.Add(text3);
			}
			if ((components & 32) == 32)
			{
				string text4 = hardwareInfo.MachineName;
				if (text4.Length == 0)
				{
					throw new InvalidOperationException(StringTable.Get("", 61437));
				}
				list.Add(text4);
			}
			return HashComponents(list.ToArray(), salt);
		}

		/// <summary>
		/// Each component is salted, hashed and XORed into a 16-byte accumulator, so component
		/// order does not change the result and two identical strings, such as duplicate MAC
		/// addresses, cancel each other out.
		/// </summary>
		private static byte[] HashComponents(string[] components, byte[] salt)
		{
			byte[] array = new byte[16];
			if (salt == null)
			{
				salt = new byte[0];
			}
			SeededHash seededHash = new SeededHash(531495873);
			string[] array2 = components;
			for (int i = 0; i < array2.Length; i++)
			{
				string s = array2[i];
				byte[] bytes = Encoding.UTF8.GetBytes(s);
				// The salt is prepended to every component separately, so changing it changes the
				// input of each component hash.
				bytes = Concat(salt, bytes);
				bytes = seededHash.ComputeHash(bytes, 0, bytes.Length);
				array = Xor(array, bytes);
			}
			return array;
		}

		/// <summary>
		/// Modifies target in place and returns it; other must be at least as long as target, which
		/// is 16 bytes here.
		/// </summary>
		private static byte[] Xor(byte[] target, byte[] other)
		{
			for (int i = 0; i < target.Length; i++)
			{
				target[i] ^= other[i];
			}
			return target;
		}

		private static byte[] Concat(byte[] first, byte[] second)
		{
			byte[] array = new byte[first.Length + second.Length];
			first.CopyTo(array, 0);
			second.CopyTo(array, first.Length);
			return array;
		}

		/// <summary>
		/// Every method reads Table or Alphabet, and this constructor runs before the first of them
		/// is used.
		/// </summary>
		static LicenseKeyCodec()
		{
			LicenseKeyCodec.Table = new int[]
			{
				-442414006, 936636726, -1679596603, 1350301598, -1140100757, 506191622, -96360328, -1755418106, 1657219311, -1980732419,
				1105230800, -846161360, 1680005145, -1250649290, -1362257003, 1580698664, 462081679, -1384156985, 1029727464, 1516366450,
				-2104362257, -1613600914, -1793241273, 587859941, -1763815255, -546430535, 1607814327, 1487025696, 525286443, -479019517,
				-1118493949, 819132365, -1769849382, 167762543, -1756838276, 1882774117, -1046078627, 964460570, 1281637451, -363234746,
				691953644, 288512328, -1935548147, 39035205, 1363603177, -258331785, -1843551003, -915106307, 54978621, 1930940691,
				104626123, -424906023, -1947834278, 1065240466, -1505904808, -1524670771, 926342087, -57699580, -192501397, 576785624,
				-2139397367, 695712998, -1225754489, -460835761, -2019417487, -2002751591, 888757763, -1349510970, -409371596, -192496572,
				-689025178, -1995320827, 517817501, 1654503819, -300272545, -580412751, -1706247866, -174692427, -37413367, 1826034277,
				-395208004, -1425902416, 1191412546, -48376957, 467570909, 1618003449, 414629864, -1139050396, 1523591642, 1084280826,
				-1824746380, -194529087, 2056701238, 129350138, -589438821, -825613105, 233128394, 1194893868, -1193684686, -242048343
			};
			LicenseKeyCodec.Alphabet = StringTable.Get("", 58355);
		}
	}
	/// <summary>
	/// Keeps the supplied HardwareInfo and answers IsValid through KeyFormat.IsValid, turning any
	/// exception into false.
	/// </summary>
	internal sealed class HardwareKeyValidator
	{
		private readonly HardwareInfo hardwareInfo;
		public HardwareKeyValidator(HardwareInfo hardwareInfo)
		{
			if (hardwareInfo == null)
			{
				throw new ArgumentNullException(@"HardwareInfo");
			}
			this.hardwareInfo = hardwareInfo;
		}
		public bool IsValid(string key)
		{
			try
			{
				return KeyFormat.IsValid(key);
			}
			catch (Exception)
			{
			}
			return false;
		}
	}
}
