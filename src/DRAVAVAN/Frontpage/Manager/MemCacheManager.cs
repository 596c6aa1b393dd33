using Altetia.Core;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Manager
{
    /// <summary>
    /// Holds the categories and headlines fetched from the server and runs the refresh calls that
    /// replace them.
    /// </summary>
    public class MemCacheManager : KAbstractDisposable
    {
        private GetCategoriesService m_getCategoriesService;
        private GetHeadlinesService getHeadlineService;
        private Dictionary<int, CategoryDataVO> CategoryLookupById;
        private List<CategoryDataVO> m_CategoryData;
        private Dictionary<int, bool> m_tempCategoryData;
        private List<HeadlineDataVO> headlineDataVos;

        private Action OnRefreshCategoriesComplete;
        private Action OnRefreshHeadlinesComplete;

        public MemCacheManager()
        {
            m_tempCategoryData = new Dictionary<int, bool>();
            headlineDataVos = new List<HeadlineDataVO>();
        }

        /// <summary>
        /// Null until categories have loaded once, so callers must check before iterating.
        /// </summary>
        public IEnumerator<CategoryDataVO> CategoryDataVOIterator
        {
            get { return m_CategoryData != null ? (IEnumerator<CategoryDataVO>)m_CategoryData.GetEnumerator() : null; }
        }

        /// <summary>
        /// Never null; empty until headlines have loaded.
        /// </summary>
        public IEnumerator<HeadlineDataVO> HeadlineDataVOIterator
        {
            get { return headlineDataVos.GetEnumerator(); }
        }

        protected override void DisposeSelf()
        {
            m_CategoryData = null;
            CategoryLookupById = null;
            OnRefreshCategoriesComplete = null;

            if (getHeadlineService != null)
            {
                getHeadlineService.Dispose();
                getHeadlineService = null;
            }
            if (m_getCategoriesService != null)
            {
                m_getCategoriesService.Dispose();
                m_getCategoriesService = null;
            }

            base.DisposeSelf();
        }

        /// <summary>
        /// Holds the selected categories
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="isVisible"></param>
        public void ChangeCategoryVisibility(int categoryId, bool isVisible)
        {
            // The first choice for an id wins; later calls for the same id are ignored until the
            // selection is reverted.
            if (!m_tempCategoryData.ContainsKey(categoryId))
            {
                m_tempCategoryData.Add(categoryId, isVisible);
            }
        }

        /// <summary>
        /// Clears the selections on cancel
        /// </summary>
        public void RevertCategorySelection()
        {
            m_tempCategoryData.Clear();
        }

        /// <summary>
        /// Gets the category data with the given id
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public CategoryDataVO GetCategoryByID(int categoryId)
        {
            // Throws if called before categories have loaded, because the lookup is still null
            // until then.
            if (CategoryLookupById.ContainsKey(categoryId))
            {
                return CategoryLookupById[categoryId];
            }

            return null;
        }

        /// <summary>
        /// This gets category tiles from the server
        /// </summary>
        /// <param name="_onComplete">Called after either it succesfully retrieves category tiles from the server or failure case</param>
        public void RefreshCategories(Action _onComplete)
        {
            // Only one completion callback is kept, so a second refresh before the first ends
            // replaces the earlier callback.
            OnRefreshCategoriesComplete = _onComplete;
            // Every refresh shows the global loader, and each outcome path hides it again in
            // EndRefreshCategories or EndRefreshHeadlines.
            AppContent.Instance.GlobalLoader.Show();
            m_getCategoriesService = new GetCategoriesService();
            m_getCategoriesService.OnSuccess += HandleGetCategoryTilesOnSuccess;
            m_getCategoriesService.OnFailure += HandleGetCategoryTilesOnFailure;

            //NOTE: This should not Validate Session since it happens *before* login
            m_getCategoriesService.CallService(false);
        }

        /// <summary>
        /// This gets headlines from the server
        /// </summary>
        /// <param name="_onComplete">Called after either it succesfully retrieves headlines from the server or failure case</param>
        public void RefreshHeadlines(Action _onComplete)
        {
            OnRefreshHeadlinesComplete = _onComplete;
            AppContent.Instance.GlobalLoader.Show();
            getHeadlineService = new GetHeadlinesService();
            AddGetHeadlineServiceListeners();
            getHeadlineService.CallService(false);
        }

        private void AddGetHeadlineServiceListeners()
        {
            getHeadlineService.OnSuccess += OnGetHeadlineSuccess;
            getHeadlineService.OnFailure += OnGetHeadlineFail;
        }

        private void RemoveGetHeadlineServiceListeners()
        {
            getHeadlineService.OnSuccess -= OnGetHeadlineSuccess;
            getHeadlineService.OnFailure -= OnGetHeadlineFail;
        }

        private void OnGetHeadlineSuccess(object sender, RESTServiceEventArgs e)
        {
            RemoveGetHeadlineServiceListeners();
            // The list is taken from the service before it is disposed.
            headlineDataVos = getHeadlineService.HeadlinesDataVos;
            getHeadlineService.Dispose();
            getHeadlineService = null;
            EndRefreshHeadlines();
        }

        private void OnGetHeadlineFail(object sender, RESTServiceEventArgs e)
        {
            // On failure the previous headlines are kept and the callback still runs.
            RemoveGetHeadlineServiceListeners();
            getHeadlineService.Dispose();
            getHeadlineService = null;
            EndRefreshHeadlines();
        }

        /// <summary>
        /// Process the data from the server
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGetCategoryTilesOnSuccess(object sender, RESTServiceEventArgs e)
        {
            // Handlers are detached first so the disposed service cannot call back into this
            // manager again.
            m_getCategoriesService.OnSuccess -= HandleGetCategoryTilesOnSuccess;
            m_getCategoriesService.OnFailure -= HandleGetCategoryTilesOnFailure;
            var getCategoryTilesService = e.CastService<GetCategoriesService>();
            m_CategoryData = getCategoryTilesService.CategoryData;
            CategoryLookupById = getCategoryTilesService.CategoryLookupById;

            // Local storage is saved after the new category data is taken.
            AppContent.Instance.UserData.LocalStorage.Save();
            m_getCategoriesService.Dispose();
            m_getCategoriesService = null;
            EndRefreshCategories();
        }

        /// <summary>
        /// if the server fails to give us the list of categories, it shows a fatal error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGetCategoryTilesOnFailure(object sender, RESTServiceEventArgs e)
        {
            m_getCategoriesService.OnSuccess -= HandleGetCategoryTilesOnSuccess;
            m_getCategoriesService.OnFailure -= HandleGetCategoryTilesOnFailure;

            // A category failure is fatal to the app; the completion callback still runs
            // afterwards.
            ShowFatalError(e.Service);
            m_getCategoriesService.Dispose();
            m_getCategoriesService = null;
            EndRefreshCategories();
        }

        private void EndRefreshHeadlines()
        {
            AppContent.Instance.GlobalLoader.Hide();
            // The callback is cleared after it runs so it is never called twice.
            if (OnRefreshHeadlinesComplete != null)
            {
                OnRefreshHeadlinesComplete();
                OnRefreshHeadlinesComplete = null;
            }
        }

        private void EndRefreshCategories()
        {
            AppContent.Instance.GlobalLoader.Hide();
            if (OnRefreshCategoriesComplete != null)
            {
                OnRefreshCategoriesComplete();
                OnRefreshCategoriesComplete = null;
            }
        }

        /// <summary>
        /// Builds the fatal popup
        /// </summary>
        /// <param name="_service"></param>
        private void ShowFatalError(RESTService _service)
        {
            AppContent.UIFactory
                .ShowFatalError(GenericErrorDataVO.Create()
                .AddHeader("CP_FATAL_ERROR")
                .AddMessage("CP_UNABLE_TO_SYNC_WITH_SERVER")
                .AddButton("CP_BTN_RESTART", AppContent.Instance.RestartApplication)
                .AddErrorDetails(_service.ServerMessage)
                .AddErrorURL(_service.URL)
            );

            //NOTE: Given that the app is almost shutdown at this point, shouldn't be an issue, but just dispose
            //to be safe
            _service.Dispose();
        }
    }
}
