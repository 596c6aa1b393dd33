/*
 * Reads the device location through static calls on an Android Java activity class and caches it.
 * RefreshGPSLocation must run before IsLocationAvailable and Coordinates show anything, and both
 * return only what the last refresh stored.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Content;
namespace DRAVAVAN.Frontpage.Util
{
    public class LocationServiceManager
    {
        public static bool invalidGPSCoords = false;
        private float m_fLatitude;
        private float m_fLongitude;

        private bool m_bGPSIsEnabled;

        public LocationServiceManager()
        {
            m_fLatitude = 0;
            m_fLongitude = 0;
            m_bGPSIsEnabled = false;
        }


        public bool IsLocationAvailable { get { return m_bGPSIsEnabled; } }
        /// <summary>
        /// Packs latitude into x and longitude into y. Both stay 0 until a refresh reads them.
        /// </summary>
        public Vector2 Coordinates
        {
            get
            {
                return new Vector2(m_fLatitude, m_fLongitude);
            }
        }

        public void RequestUserGPSLocationAuthorization()
        {
        }

        public void RefreshGPSLocation()
        {

            AndroidJavaClass jc = new AndroidJavaClass("com.custompch.DRAVAVANFrontpageMainActivity");
            int iIsLocationAvailable = jc.CallStatic<int>("getIsLocationAvailable");
            m_bGPSIsEnabled = iIsLocationAvailable.Equals(1) ? true : false;

            if (m_bGPSIsEnabled)
            {
                m_fLatitude = jc.CallStatic<float>("getLastLatitude");
                m_fLongitude = jc.CallStatic<float>("getLastLongitude");
            }

            jc.Dispose();

            // A -1 in either stored value marks the fix as unusable. This check runs even when
            // nothing was read, so a -1 kept from an earlier refresh also clears the flag.
            if (m_fLatitude == -1 || m_fLongitude == -1)
            {
                m_bGPSIsEnabled = false;
            }
        }
    }
}
