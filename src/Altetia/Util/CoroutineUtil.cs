/*
 * Lets static code run Unity coroutines through one shared host component, created on first use on
 * its own object that survives scene loads. Start calls return null while the application is
 * quitting, while stop calls go straight to the host. Disposing the host clears the static
 * reference, so the next call builds a new one.
 */
using UnityEngine;
using System.Collections;
using Altetia.Core;

namespace Altetia.Util
{
    public class CoroutineUtil : KMonoBehaviour
    {
        #region Variables
		private static CoroutineUtil sz_instance;
		#endregion

		#region Accessors / Mutator

		private static CoroutineUtil GetInstance
        {
            get
            {
                if (sz_instance == null)
                {
                    GameObject coroutineUtilObject = new GameObject("[Coroutine Util]");
                    sz_instance = coroutineUtilObject.AddComponent<CoroutineUtil>();
                    // Keeps the host, and the coroutines it runs, across scene changes.
                    GameObject.DontDestroyOnLoad(coroutineUtilObject);
                }

                return sz_instance;
            }
        }

		#endregion

		#region Functions
	    
        public static Coroutine StartCoroutineFunction(string functionName)
        {
			if (KApplication.IS_QUITING)
			{
				// Returns before touching GetInstance, which could otherwise create a new host
				// object during shutdown.
				return null;
			}
			else	
			{
	            // String overloads start a coroutine by method name on the host component itself.
	            return GetInstance.StartCoroutine(functionName);
			}
        }

        public static Coroutine StartCoroutineFunction(string functionName, object param)
        {
			if (KApplication.IS_QUITING)
			{
				return null;
			}
			else	
			{
				return GetInstance.StartCoroutine(functionName, param);
			}
        }

        public static Coroutine StartCoroutineFunction(IEnumerator function)
        {
			if (KApplication.IS_QUITING)
			{
				return null;
			}
			else	
			{
				return GetInstance.StartCoroutine(function);
			}
        }

        public static void StopCoroutineFunction(string functionName)
        {
            // Stop calls have no quitting check and create the host if none exists.
            GetInstance.StopCoroutine(functionName);
        }

        public static void StopCoroutineFunction(IEnumerator function)
        {
            GetInstance.StopCoroutine(function);
        }

        public static void StopCoroutineFunction(Coroutine function)
        {
            GetInstance.StopCoroutine(function);
        }

        public static void StopAllCoroutineFunctions()
        {
            GetInstance.StopAllCoroutines();           
        }
		
		protected override void DisposeSelf ()
		{
			// The next GetInstance call builds a fresh host.
			sz_instance = null;
			base.DisposeSelf();			
		}
		#endregion
    }
}
