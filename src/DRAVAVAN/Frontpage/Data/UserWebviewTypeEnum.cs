/*
 * Selects which user webview to open: register, login or forgot password.
 */
namespace DRAVAVAN.Frontpage.Data
{
    public enum UserWebviewTypeEnum
    {
        REGISTER,
        LOGIN,
        FORGOT_PASSWORD
    }
}
