/*
 * Pairs a required resource name with an optional exception; a null name is rejected, and Message
 * can be set but never read.
 */
using System;

internal sealed class ResourceError
{
	private string resourceName;

	private string message;

	private Exception exception;

	public string Message
	{
		set
		{
			message = value;
		}
	}

	public ResourceError(string resourceName, Exception exception)
	{
		if (resourceName == null)
		{
			throw new ArgumentNullException("key_resource_name");
		}
		this.resourceName = resourceName;
		this.exception = exception;
	}
}
