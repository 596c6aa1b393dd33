/*
 * Lists authentication types for REST requests. BASIC is the only member.
 */
namespace Altetia.NetworkREST
{
	public enum RESTAuthenticationType
	{
		BASIC
	}
}
