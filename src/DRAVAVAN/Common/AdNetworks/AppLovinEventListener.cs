/*
 * Forwards each event string passed to onAppLovinEventReceived to OnAppLovinEvent subscribers,
 * doing nothing when there are none; disposal clears the subscribers.
 */
using System;
using UnityEngine;
using Altetia.Core;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AppLovinEventListener : KMonoBehaviour
    {
        public event Action<string> OnAppLovinEvent;

        public void onAppLovinEventReceived(string _event)
        {
            if (OnAppLovinEvent != null)
            {
                OnAppLovinEvent(_event);
            }
        }

        protected override void DisposeSelf()
        {
            OnAppLovinEvent = null;

            base.DisposeSelf();
        }
    }
}
