/*
 * Loads app data from the server as a command. Start marks the command running and issues the REST
 * call. On success the handler stores the returned data on the shared app content, pushes each
 * copy entry into the locale manager, disposes the service and signals completion. On failure it
 * shows a fatal error carrying the service's server message and URL, with a restart button, and
 * does not signal completion.
 */
using UnityEngine;
using Altetia.Command;
using DRAVAVAN.Frontpage.Data.Content;
using DG.Tweening;
using DRAVAVAN.Frontpage.Data;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Net;

namespace DRAVAVAN.Frontpage.Preloader
{
    public class LoadServerDataCommand : BaseCommand
    {
        #region private vars
        /// <summary>
        /// Kept in a field because both handlers read the service's results after the asynchronous
        /// call returns.
        /// </summary>
        private LoadServerDataService m_Service;
        #endregion // private vars

        #region constructor
        public LoadServerDataCommand()
        {
        }
        #endregion // constructor

        #region private methods
        public override void Start()
        {
            CurrentState = CommandState.Running;

            m_Service = new LoadServerDataService();
            AppContent.Instance.RestManager.CallService(m_Service, false).AddSuccessCallback(HandleLoadServerDataSuccess).AddFailureCallback(HandleLoadServerDataFailure);
        }

        private void HandleLoadServerDataSuccess(object _sender, RESTServiceEventArgs _args)
        {
            AppContent.Instance.AppData = m_Service.AppData;
            // Every Key/Value entry of the loaded copy is handed to SetCopy in turn, so these
            // strings are available to later locale lookups.
            var lstCopy = AppContent.Instance.AppData.Copy;
            foreach (var item in lstCopy)
            {
                AppContent.Instance.LocaleManager.SetCopy(item.Key, item.Value);
            }
            m_Service.Dispose();
            DispatchComplete();
        }

        private void HandleLoadServerDataFailure(object _sender, RESTServiceEventArgs _args)
        {
            // The command stays in the Running state here; the restart button is the only way
            // forward that this handler offers.
            AppContent.UIFactory.ShowFatalError(
                GenericErrorDataVO.Create().
                AddHeader("CP_FATAL_ERROR").
                AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER").
                AddButton(
                    "CP_BTN_RESTART"
                    , AppContent.Instance.RestartApplication)
                    .AddErrorDetails("HandleLoadServerDataFailure: " + m_Service.ServerMessage)
                .AddErrorURL(m_Service.URL)
            );
            m_Service.Dispose();
        }
        #endregion // private methods

        #region protected methods
        protected override void DisposeSelf()
        {
            // Guards the case where the command is disposed before Start has created the service.
            if(m_Service != null)
            {
                m_Service.Dispose();
                m_Service = null;
            }
        }
        #endregion // protected methods
    } // class
} // namespace
