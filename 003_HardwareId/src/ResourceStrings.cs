/*
 * Recovers strings at runtime by XORing each character with a mask built from a key byte and a
 * seed. The 16-byte key is read from an embedded manifest resource. The resource name itself comes
 * from XORing a fixed character array with a constant. Decoder is a singleton, so the resource is
 * read only once.
 */
using System.IO;
using System.Reflection;

internal sealed class ResourceStrings
{
	public static string Get(string text, int seed)
	{
		return ResourceStrings.Decoder.Instance.Decode(text, seed);
	}

	public static string GetResourceName()
	{
		char[] array = "\u0017!05".ToCharArray();
		int num = array.Length;
		while ((num -= 1) >= 0)
		{
			array[num] = (char)((int)array[num] ^ 103);
		}
		return new string(array);
	}

	private sealed class Decoder
	{
		private static readonly ResourceStrings.StringProvider nameProvider = new ResourceStrings.StringProvider(ResourceStrings.GetResourceName);

		public static readonly ResourceStrings.Decoder Instance = new ResourceStrings.Decoder();

		private byte[] key;

		private Decoder()
		{
			Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceStrings.Decoder.nameProvider());
			if (manifestResourceStream != null)
			{
				this.key = new byte[16];
				manifestResourceStream.Read(this.key, 0, this.key.Length);
			}
		}

		public string Decode(string text, int seed)
		{
			int num = text.Length;
			char[] array = text.ToCharArray();
			while ((num -= 1) >= 0)
			{
				// The mask is key[seed & 15] | seed, and it is the same for every character. For
				// seed 0x21 the index is 1, so the mask is key[1] | 0x21. Because the same mask is
				// used throughout, decoding twice with one seed returns the input.
				array[num] = (char)((int)array[num] ^ (this.key[seed & 15] | seed));
			}
			return new string(array);
		}
	}

	private delegate string StringProvider();
}
