/*
 * Picks normal response handling, or forces success, failure or a cache fallback.
 */
namespace Altetia.NetworkREST
{
	public enum RESTResponseOverrideBehaviour
	{
		NORMAL,
		FORCE_SUCCESS,
		FORCE_FAILURE,
		FORCE_CACHE_FALLBACK
	}
}
