/*
 * Plain container for a username and password pair, with no validation.
 */
namespace Torsavex.Licensing.Service.Management
{
	public class LoginRequest
	{
		public string Username
		{
			get;
			set;
		}

		public string Password
		{
			get;
			set;
		}
	}

}
