/*
 * Pairs an exception message and optional inner exception with an integer status code.
 */
using System;

internal sealed class ServiceException : Exception
{
	private readonly int statusCode;

	public int StatusCode => statusCode;

	public ServiceException(string message, int code, Exception innerException = null) : base(message, innerException)
	{
		statusCode = code;
	}
}
