using System;
using UnityEngine;


//TFF-345 [memory][outbrain] Create a script attached to a GameObject to track events, leaving Int classes behind
namespace Outbrain
{
    /// <summary>
    /// Native code sends results as messages to this object by method name, so these public method
    /// names and their single string parameter must stay as they are.
    /// </summary>
    public class OutbrainSDKEventListener : MonoBehaviour
    {
        public event EventHandler OnError;
        public event EventHandler<OutbrainSDKEventArgs> OnSuccess;
        public event EventHandler OnFailure;

        public OutbrainSDKEventListener()
        {
        }
            
        /// <summary>
        /// Called when fetching the Outbrain recommendations has failed.
        /// </summary>
        /// <param name="_error"> Error.</param>    
        public void onOutbrainRecommendationsFailure(string _error)
        {
            FPLogger.Log("OutbrainSDKEventListener::onError Error " + _error, "#0080ff");
            if (OnError != null)
            {
                OnError(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the Outbrain recommendations were fetched successfully
        /// </summary>
        public void onOutbrainRecommendationsSuccess(string index)
        {
            FPLogger.Log("OutbrainSDKEventListener::onSuccess Complete", "#0080ff");
            if (OnSuccess != null)
            {
                OnSuccess(this, new OutbrainSDKEventArgs(int.Parse(index)));
            }
        }

        /// <summary>
        /// Clears subscribers when the object is destroyed so no handler outlives it.
        /// </summary>
        public void OnDestroy()
        {
            OnError = null;
            OnSuccess = null;
        }
    }

    public class OutbrainSDKEventArgs : System.EventArgs
    {
        public OutbrainSDKEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
