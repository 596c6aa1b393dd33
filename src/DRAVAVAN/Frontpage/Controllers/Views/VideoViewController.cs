/*
 * Plays one video chosen by index from a list that the video list screen passes in. After the view
 * loads, it subscribes to the player's done event, applies that entry's reward data, unlocks the
 * claim button and starts playback. Playback begins with a random preroll ad, and the video itself
 * starts by ID only in the ad-complete callback. Next and previous open a new controller at the
 * neighbouring index, wrapping at both ends. When playback ends, a replay button appears if the
 * video was completed or watched past the configured threshold.
 */
namespace DRAVAVAN.Frontpage.Controllers.Views
{
    using Data;
    using Data.Content;
    using global::Altetia.Events;
    using System.Collections.Generic;
    using UI;
    using UI.HUD;
    using Util;

    public class VideoViewController : AbstractViewController
    {
        private readonly int m_nVideoPosition;
        /// <summary>
        /// The caller's list, not a copy. Next/previous pass it on, and ClaimedReward writes the
        /// redeemed flag into its entries.
        /// </summary>
        private readonly List<VideoDataVO> m_lstVideoDataVos;
        public string m_strCategoryName;

        public VideoViewController(int videoPosition, List<VideoDataVO> videoDataVos, string headerTitle = "")
        {
            canReturn = false;
            m_nVideoPosition = videoPosition;
            m_lstVideoDataVos = videoDataVos;
            m_strCategoryName = string.IsNullOrEmpty(headerTitle) ? AppContent.LocaleManagerInstance.GetCopy("CP_HUD_VIDEOS") : headerTitle;
        }

        #region Data
        public string VideoThumbnailUrl { get { return m_lstVideoDataVos[m_nVideoPosition].FeedThumbnail.ImageURL; } }

        /// <summary>
        /// Guards the index: with 3 videos, position 3 gives an empty header instead of throwing.
        /// </summary>
        public string VideoHeader { get { return (m_lstVideoDataVos.Count > m_nVideoPosition) ? m_lstVideoDataVos[m_nVideoPosition].Name : string.Empty; } }
        #endregion

        #region Display
        public override void Show()
        {
            Show("ViewVideo.prefab", null, new[] {"LibraryAudio", "LibraryCommonUIAssets", "LibraryArticleContentUIAssets", "LibraryCommon2UIAssets"});
        }

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractView> e)
        {
            base.HandleViewOnComplete(sender, e);

            // Subscribed once per loaded view and removed in CleanupController, so each controller
            // instance handles only its own playback ends.
            AppContent.Instance.BCPlayer.OnVideoDone += HandleOnVideoDone;
            SetRewardData(m_lstVideoDataVos[m_nVideoPosition].RewardData);
            ((ViewVideo)m_abstractView).LockClaimRewardButton(false);

            HUDBottom.DispatchHUDVideoSelected();
            HUDBottom.DispatchResetMenu();

            AppContent.Instance.GlobalLoader.Hide();

            PlayVideo();
        }
        #endregion

        #region Actions
        public void HandleBackBtnOnClicked()
        {
            // The view's listeners are removed before navigating so the old view stops reacting
            // once a new screen takes over.
            m_abstractView.RemoveListeners();
            AppContent.UIFactory.GoBack();
        }

        public void HandleNextBtnOnClick()
        {
            m_abstractView.RemoveListeners();
            // Wraps forward. With 4 videos, position 3 becomes (3+1)%4 = 0.
            int newPostion = (m_nVideoPosition + 1) % m_lstVideoDataVos.Count;

            AppContent.UIFactory.Create(new VideoViewController(newPostion, m_lstVideoDataVos, m_strCategoryName));
        }

        public void HandlePlayBtnOnClick()
        {
            PlayVideo();
        }

        private void HandleAdComplete()
        {
            m_abstractView.AnimateUIIn();
            // Starts the actual video by the current entry's ID. This only happens after the
            // preroll ad reports completion.
            AppContent.Instance.BCPlayer.PlayVideo(m_lstVideoDataVos[m_nVideoPosition].ID);
        }

        public void HandlePrevBtnOnClick()
        {
            m_abstractView.RemoveListeners();
            int newPostion = m_nVideoPosition - 1;
            // Wraps backward. At position 0 with 4 videos, -1 becomes 3.
            newPostion = (newPostion < 0) ? (m_lstVideoDataVos.Count - 1) : newPostion;

            AppContent.UIFactory.Create(new VideoViewController(newPostion, m_lstVideoDataVos, m_strCategoryName));
        }

        private void HandleOnVideoDone(object _sender, BCPlayer.BCPlayerEventArgs _args)
        {
            FPLogger.Log("VideoViewController::HandleOnVideoDone _args.WasVideoCompleted: " + _args.WasVideoCompleted + " _args.PercentageWatched: " +
                _args.PercentageWatched + " AppContent.Instance.AppData.Config.VideoWatchThreshold: " +
                AppContent.Instance.AppData.Config.VideoWatchThreshold,"#0080ff");
            // Either a full completion or a watched percentage at or above the config threshold
            // shows the replay button. In both cases the UI animates back in.
            if (_args.WasVideoCompleted || (_args.PercentageWatched >= AppContent.Instance.AppData.Config.VideoWatchThreshold))
            {
                ((ViewVideo)m_abstractView).ShowRePlayImageButton();
            }
            m_abstractView.AnimateUIIn();
        }
        #endregion

        #region Video
        private void PlayVideo()
        {
            // PlayVideo itself never starts the video. HandleAdComplete does, so the Play button
            // and the initial load both go ad-first.
            AdNetworkUtil.PlayRandomAd(1f, 
                                       AppContent.Instance.AppData.Config.AdTypesVideoPreroll, 
                                       HandleAdComplete, 
                                       "Videos");
        }
        #endregion

        #region Reward
        protected override void ClaimedReward()
        {
            ((ViewVideo)m_abstractView).LockClaimRewardButton(true);
            // Marks the entry in the shared list as redeemed, so controllers created later from
            // the same list see the reward as already claimed.
            m_lstVideoDataVos[m_nVideoPosition].RewardData.Redeemed = true;
        }
        #endregion

        #region Cleanup
        protected override void CleanupController()
        {
            HUDBottom.DispatchHUDVideoClosed();

            AppContent.Instance.BCPlayer.OnVideoDone -= HandleOnVideoDone;
            base.CleanupController();
        }
        #endregion
    }
}
