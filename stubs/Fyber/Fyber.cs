// Stand-in for the Fyber Unity plugin 8.x (FyberPlugin): Fyber.With(appId) builder and its Settings.
// No ad network is contacted; see InterstitialRequester for what a request reports.
using UnityEngine;

namespace FyberPlugin
{
    public class Fyber
    {
        private readonly string m_AppId;
        private string m_UserId;
        private string m_SecurityToken;

        private Fyber(string appId)
        {
            m_AppId = appId;
        }

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        public Fyber WithUserId(string userId)
        {
            m_UserId = userId;
            return this;
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            m_SecurityToken = securityToken;
            return this;
        }

        public Settings Start()
        {
            Debug.Log("[Fyber] Start: app " + m_AppId + ", user " + m_UserId);
            return new Settings();
        }
    }

    /// <summary>
    /// Returned by Fyber.Start; the app only keeps it.
    /// </summary>
    public class Settings
    {
    }
}
