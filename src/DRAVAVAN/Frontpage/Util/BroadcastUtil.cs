/*
 * Opens the article named by a pending promo broadcast, or falls back to home. The constructor
 * reads the pending article and category ids, and ProcessPendingBroadcasts then requests the
 * category's story previews. On success the article opens at its place in that list; if it is
 * absent, its content is fetched alone and put at the front. The global loader is shown for the
 * request and hidden on every outcome, and each outcome after a request calls
 * PromoUtil.HandleBradcast with the two ids. Each service is unsubscribed and disposed as soon as
 * it answers, and DisposeSelf cleans up any still in flight.
 */
using DRAVAVAN.Frontpage.Controllers.Views;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using Altetia.Core;
using Altetia.NetworkREST;
using System.Collections.Generic;
using DRAVAVAN.Common.Promo;

namespace DRAVAVAN.Frontpage.Util
{
    /// <summary>
    /// Looks for the pending broadcast story among the category's story previews. If not found, tries to get the story through the content service.
    /// When all else fails, it sends user back to home.
    /// </summary>
    public class BroadcastUtil : KAbstractDisposable
    {
        private int categoryId;
        private int articleId;
        private string categoryName;

        private GetStoryPreviewService storyPreviewService;
        private GetContentService getContentService;
        /// <summary>
        /// Kept from the preview response so the content fallback can insert the fetched article at
        /// index 0.
        /// </summary>
        private List<StoryPreviewItemsDataVO> StoryPreviewItemsDataVOs;
        public BroadcastUtil()
        {
            // Both ids arrive from PromoUtil as strings; a non-numeric or null value makes
            // int.Parse throw here, before any request is made.
            articleId = int.Parse(PromoUtil.GetPendingBroadcastStory());
            categoryId = int.Parse(PromoUtil.GetPendingBroadcastStoryCategory(PromoUtil.GetPendingBroadcastStory()));
        }
        public void ProcessPendingBroadcasts()
        {
            // With no pending broadcast, no request is made and the user goes straight home.
            if (PromoUtil.PendingBraodcasts())
            {
                AppContent.Instance.GlobalLoader.Show();
                // Requests at most ArticlePreviewLimit previews for the broadcast's category.
                storyPreviewService = new GetStoryPreviewService(true, categoryId, false, 0, AppContent.Instance.AppData.Config.ArticlePreviewLimit);
                storyPreviewService.OnSuccess += HandleGetStoriesOnSuccess;
                storyPreviewService.OnFailure += HandleGetStoriesOnFailure;
                storyPreviewService.CallService(true);
                return;
            }
            AppContent.UIFactory.GoBackToHome();
        }
        private void HandleGetStoriesOnSuccess(object sender, RESTServiceEventArgs e)
        {
            storyPreviewService.OnSuccess -= HandleGetStoriesOnSuccess;
            storyPreviewService.OnFailure -= HandleGetStoriesOnFailure;
            int index = -1;

            StoryPreviewItemsDataVOs = storyPreviewService.StoryPreviewItemsDataVOs;

            // A story must match both the category id and the article id; the first match wins.
            for (int i = 0; i < storyPreviewService.StoryPreviewItemsDataVOs.Count; i++)
            {
                if (StoryPreviewItemsDataVOs[i].CategoryId == this.categoryId && StoryPreviewItemsDataVOs[i].Id == this.articleId)
                {
                    index = i;
                    break;
                }
            }

            IEnumerator<CategoryDataVO> categoryEnum = AppContent.Instance.MemCacheManager.CategoryDataVOIterator;
            // Falls back to "Broadcast" when no cached category has a matching id.
            categoryName = "Broadcast";
            while (categoryEnum.MoveNext())
            {
                if (categoryEnum.Current.CategoryId == categoryId)
                {
                    categoryName = categoryEnum.Current.Text;
                    break;
                }
            }

            // Found: open the article viewer on the full preview list at that index. Not found:
            // fetch the article on its own, with the loader left up until that call answers.
            if (index > -1)
            {
                AppContent.Instance.GlobalLoader.Hide();
                AppContent.UIFactory.Create(new ArticleViewController(false, categoryName, articleId, categoryId, false, storyPreviewService.StoryPreviewItemsDataVOs, index));
                PromoUtil.HandleBradcast(articleId.ToString(), categoryId.ToString());
            }
            else
            {
                getContentService = new GetContentService(articleId, categoryId);
                getContentService.OnSuccess += GetContentServiceOnSuccess;
                getContentService.OnFailure += GetContentServiceOnFailure;
                getContentService.CallService(true);
            }
            // The preview service has answered on both branches, so it is disposed here.
            storyPreviewService.Dispose();
            storyPreviewService = null;
        }

        private void GetContentServiceOnSuccess(object sender, RESTServiceEventArgs e)
        {
            getContentService.OnSuccess -= GetContentServiceOnSuccess;
            getContentService.OnFailure -= GetContentServiceOnFailure;
            // Builds a preview entry from the fetched content, inserts it at index 0 and opens the
            // viewer there; for example, a list of 20 previews becomes 21 with the broadcast
            // first.
            StoryPreviewItemsDataVO vo = new StoryPreviewItemsDataVO();
            vo.CategoryId = categoryId;
            vo.Id = articleId;
            vo.StoryPreviewContentDataVOs = getContentService.ContentNodes;
            StoryPreviewItemsDataVOs.Insert(0, vo);
            AppContent.Instance.GlobalLoader.Hide();
            AppContent.UIFactory.Create(new ArticleViewController(false, categoryName, articleId, categoryId, false, StoryPreviewItemsDataVOs, 0));
            PromoUtil.HandleBradcast(articleId.ToString(), categoryId.ToString());
            getContentService.Dispose();
            getContentService = null;
        }

        /// <summary>
        /// The content fetch failed: the user goes home, and the broadcast is still marked handled.
        /// </summary>
        private void GetContentServiceOnFailure(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            getContentService.OnSuccess -= GetContentServiceOnSuccess;
            getContentService.OnFailure -= GetContentServiceOnFailure;
            AppContent.UIFactory.GoBackToHome();
            PromoUtil.HandleBradcast(articleId.ToString(), categoryId.ToString());
            getContentService.Dispose();
            getContentService = null;
        }

        /// <summary>
        /// The preview request failed: no content fallback is tried; the user is sent home and the
        /// broadcast is marked handled.
        /// </summary>
        private void HandleGetStoriesOnFailure(object sender, RESTServiceEventArgs e)
        {
            AppContent.Instance.GlobalLoader.Hide();
            storyPreviewService = sender as GetStoryPreviewService;
            storyPreviewService.OnSuccess -= HandleGetStoriesOnSuccess;
            storyPreviewService.OnFailure -= HandleGetStoriesOnFailure;
            AppContent.UIFactory.GoBackToHome();
            PromoUtil.HandleBradcast(articleId.ToString(), categoryId.ToString());
            storyPreviewService.Dispose();
            storyPreviewService = null;
        }

        /// <summary>
        /// Only services still waiting for a response are non-null here, because each handler nulls
        /// its field when it finishes.
        /// </summary>
        protected override void DisposeSelf()
        {
            if (storyPreviewService != null)
            {
                storyPreviewService.OnSuccess -= HandleGetStoriesOnSuccess;
                storyPreviewService.OnFailure -= HandleGetStoriesOnFailure;
                storyPreviewService.Dispose();
                storyPreviewService = null;
            }
            if (getContentService != null)
            {
                getContentService.OnSuccess -= GetContentServiceOnSuccess;
                getContentService.OnFailure -= GetContentServiceOnFailure;
                getContentService.Dispose();
                getContentService = null;
            }
        }
    }
}
