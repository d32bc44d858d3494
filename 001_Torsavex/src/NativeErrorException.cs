using System.ComponentModel;

internal class NativeErrorException : Win32Exception
{
	public NativeErrorException()
	{
	}

	public NativeErrorException(int error)
		: base(error)
	{
	}

	public NativeErrorException(string message)
		: base(message)
	{
	}
}
