/*
 * Runs REST services either one at a time through a first-in, first-out queue, or immediately when
 * the caller bypasses the queue. CallService subscribes the manager's success and failure
 * handlers, then either enqueues the service and tries to start the next one, or calls it
 * directly. When the active queued service reports success or failure, the handlers clear the
 * active slot and start the next pending service. Disposal disposes the services still waiting and
 * releases the queue.
 */
namespace Altetia.NetworkREST
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Altetia.Core;
	using Altetia.Data;
	using Altetia.Util;

	public class RESTManager : KAbstractDisposable 
	{
        private Queue<RESTService> m_PendingServices;
        private RESTService m_ActiveQueuedService;

        public RESTManager()
        {
            m_PendingServices = new Queue<RESTService>();
        }

        public RESTService CallService(RESTService _service, bool _ignoreQueue = false)
        {
            // Added for both paths; only the active queued service clears
            // m_ActiveQueuedService when it finishes.
            _service.OnSuccess += HandleServiceOnSuccess;
            _service.OnFailure += HandleServiceOnFailure;

            if (!_ignoreQueue)
            {
                m_PendingServices.Enqueue(_service);
                // Starts the newly added service at once if no queued service is active; otherwise
                // it waits its turn.
                CheckPendingQueue();
            }
            else
            {
                // Runs alongside any active queued service without taking the active slot, so the
                // queue neither waits for it nor is advanced by it.
                _service.Call();
            }

            return _service;
        }

        private void CheckPendingQueue()
        {
            // The null check covers calls after disposal, when the queue has been released. A
            // service disposed before it finished never reports back, so it holds the queue no longer.
            while (m_PendingServices != null && (m_ActiveQueuedService == null || m_ActiveQueuedService.IsDisposed) && m_PendingServices.Count > 0)
            {
                m_ActiveQueuedService = m_PendingServices.Dequeue();
                m_ActiveQueuedService.Call();
            }
        }

        private void HandleServiceOnSuccess(object _sender, RESTServiceEventArgs _args)
        {
            _args.Service.OnSuccess -= HandleServiceOnSuccess;
            if (_args.Service == m_ActiveQueuedService)
            {
                m_ActiveQueuedService = null;
            }
            CheckPendingQueue();
        }

        private void HandleServiceOnFailure(object _sender, RESTServiceEventArgs _args)
        {
            _args.Service.OnFailure -= HandleServiceOnFailure;
            if (_args.Service == m_ActiveQueuedService)
            {
                m_ActiveQueuedService = null;
            }
            CheckPendingQueue();
        }

		#region Disposal
		protected override void DisposeSelf()
		{
            // Only the services still waiting are disposed; the active queued service is released
            // without being disposed.
            foreach (RESTService service in m_PendingServices)
            {
                service.Dispose();
            }

            m_PendingServices = null;
            m_ActiveQueuedService = null;

			base.DisposeSelf();
		}
		#endregion
	}
}
