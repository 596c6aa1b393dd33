/*
 * Value object holding an authentication type with a username and password, filled in by the
 * constructor.
 */
namespace Altetia.NetworkREST
{
	public class RESTAuthenticationVO
	{
		public RESTAuthenticationType Type;
		public string Username;
		public string Password;

		public RESTAuthenticationVO(RESTAuthenticationType _type, string _username, string _password)
		{
			Type = _type;
			Username = _username;
			Password = _password;
		}
	}
}
