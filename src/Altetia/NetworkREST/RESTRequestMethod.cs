/*
 * Offers two request methods. GET is value 0 and therefore the default.
 */
namespace Altetia.NetworkREST
{
	public enum RESTRequestMethod
	{
		GET,
		POST
	}
}
