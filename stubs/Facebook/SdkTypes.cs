// Stand-in for the Facebook Unity SDK types that src/Facebook names but does not hold:
// AccessToken, ResultContainer, IFacebookCallbackHandler, IFacebookResultHandler.
// The app uses none of their members (it calls only FB.Init and FB.ActivateApp).
namespace Facebook.Unity
{
    /// <summary>
    /// A user's access token, as carried by login and token-refresh results.
    /// </summary>
    public class AccessToken
    {
    }

    /// <summary>
    /// A parsed SDK reply, handed to the result handlers.
    /// </summary>
    public class ResultContainer
    {
    }

    /// <summary>
    /// Receives the SDK's raw reply messages; the mobile handler extends it.
    /// </summary>
    public interface IFacebookCallbackHandler
    {
    }

    /// <summary>
    /// Receives the SDK's parsed replies; the mobile handler extends it.
    /// </summary>
    public interface IFacebookResultHandler
    {
    }
}
