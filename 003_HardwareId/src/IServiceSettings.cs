/*
 * Settings for calling a remote service: whether it is enabled, its URL and timeout, explicit or
 * default credentials, and proxy use. It also supplies a client id for a given license context.
 */
using Torsavex.Licensing;

internal interface IServiceSettings
{
	bool IsEnabled { get; }

	string ServiceUrl { get; }

	bool UseDefaultCredentials { get; }

	int Timeout { get; }

	string UserName { get; }

	string Password { get; }

	string Domain { get; }

	bool UseProxy { get; }

	string GetClientId(ILicenseContext context);
}
