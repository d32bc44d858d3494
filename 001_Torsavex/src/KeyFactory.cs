/// <summary>
/// Gets an AsymmetricKey from a key size, from key bytes or from an encoded key. Each method puts
/// its one argument in an array, calls Dispatcher2.Invoke under its own key string and casts the
/// result.
/// </summary>
internal static class KeyFactory
{
	public static AsymmetricKey FromKeySize(Torsavex.Licensing.ECDsaKeySize keySize)
	{
		string o = "\uE02F";
		object[] a = new object[1];
		a[0] = keySize;
		return (AsymmetricKey)Dispatcher2.Invoke(o, a);
	}

	public static AsymmetricKey FromKeyBytes(byte[] keyBytes)
	{
		string o = "\uE030";
		object[] a = new object[1];
		a[0] = keyBytes;
		return (AsymmetricKey)Dispatcher2.Invoke(o, a);
	}

	public static AsymmetricKey FromEncodedKey(byte[] encodedKey)
	{
		string o = "\uE031";
		object[] a = new object[1];
		a[0] = encodedKey;
		return (AsymmetricKey)Dispatcher2.Invoke(o, a);
	}
}
