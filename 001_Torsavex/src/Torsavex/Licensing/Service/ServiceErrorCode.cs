namespace Torsavex.Licensing.Service
{
	/// <summary>
	/// The kind of failure a licensing service request ended in.
	/// </summary>
	public enum ServiceErrorCode
	{
		Unknown,
		Unavailable,
		Timeout,
		BadRequest,
		Unauthorized,
		ServerError,
		ResourceNotFound,
		ResourceAlreadyExists,
		ResourceAccessDenied,
		ResourceExhausted,
		ResourceInvalidState
	}
}
