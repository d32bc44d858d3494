/*
 * Encrypts and decrypts strings and byte arrays under a key supplied by the caller. The overloads
 * differ in their input and output forms: string to string, string to bytes, bytes to bytes and
 * bytes to string, plus string forms that also take an IEncoding. Each public method boxes its
 * arguments into an object array, passes them with the instance to vyxtnhgc.jomalnti and casts the
 * result. The fields set when the object is built are reached only through that instance.
 */
using System.Text;
using Torsavex.Licensing;
using System.Resources;
internal sealed class DataCipher
{
	/// <summary>
	/// Readonly and fixed to UTF8; only the overloads with an IEncoding parameter let a caller
	/// supply a different text encoding.
	/// </summary>
	private readonly Encoding encoding = Encoding.UTF8;
	private readonly vyxtngyq hashAlgorithm;
	/// <summary>
	/// Not set by the constructor, so it stays null until something assigns it.
	/// </summary>
	private vyxtngzz cipher;
	private vyxtngzy cipherFactory = new vyxtnhaa();
	public DataCipher()
	{
		this.hashAlgorithm = new vyxtnhac();
	}
	public string EncryptString(string text, byte[] key)
	{
		object[] array = new object[]
		{
			text,
			key
		};
		return (string)vyxtnhgc.jomalnti(5759883, null, this, array);
	}
	public byte[] EncryptToBytes(string text, byte[] key)
	{
		object[] array = new object[]
		{
			text,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5759653, null, this, array);
	}
	public string EncryptString(string text, byte[] key, IEncoding textEncoding)
	{
		object[] array = new object[]
		{
			text,
			key,
			textEncoding
		};
		return (string)vyxtnhgc.jomalnti(5759247, null, this, array);
	}
	public byte[] Encrypt(byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			data,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5759218, null, this, array);
	}
	public string DecryptString(string text, byte[] key)
	{
		object[] array = new object[]
		{
			text,
			key
		};
		return (string)vyxtnhgc.jomalnti(5760822, null, this, array);
	}
	public string DecryptString(string text, byte[] key, IEncoding textEncoding)
	{
		object[] array = new object[]
		{
			text,
			key,
			textEncoding
		};
		return (string)vyxtnhgc.jomalnti(5760427, null, this, array);
	}
	public string DecryptToString(byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			data,
			key
		};
		return (string)vyxtnhgc.jomalnti(5760214, null, this, array);
	}
	public byte[] Decrypt(byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			data,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5765170, null, this, array);
	}
	/// <summary>
	/// The direction flag is boxed as the first array element, ahead of the data and the key.
	/// </summary>
	private byte[] Transform(bool encrypt, byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			encrypt,
			data,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5761908, null, this, array);
	}
}
