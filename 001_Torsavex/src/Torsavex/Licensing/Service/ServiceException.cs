/*
 * Exception that carries a ServiceErrorCode alongside its message, set once at construction and
 * exposed read-only.
 */
using System;

namespace Torsavex.Licensing.Service
{
	public class ServiceException : Exception
	{
		private readonly ServiceErrorCode errorCode;

		public ServiceErrorCode ErrorCode => errorCode;

		/// <summary>
		/// The inner exception is optional and defaults to null when nothing is wrapped.
		/// </summary>
		public ServiceException(string message, ServiceErrorCode code, Exception innerException = null)
			: base(message, innerException)
		{
			errorCode = code;
		}
	}
}
