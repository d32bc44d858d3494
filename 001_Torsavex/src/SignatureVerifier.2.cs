/// <summary>
/// Verify passes itself, text, data and signature, in that order, to Dispatcher2.Invoke and unboxes
/// the returned bool.
/// </summary>
internal sealed class SignatureVerifier
{
	public bool Verify(string text, byte[] data, byte[] signature)
	{
		string o = "\uE018";
		object[] a = new object[4];
		a[0] = this;
		a[1] = text;
		a[2] = data;
		a[3] = signature;
		return (bool)Dispatcher2.Invoke(o, a);
	}
}
