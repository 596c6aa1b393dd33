/*
 * Builds, animates and tears down the left side menu panel. InitData takes a
 * SideMenuLeftController and wires every navigation cell to a localized label and one of its click
 * handlers, then builds a sorted list of category cells from the cached category data. PlayIn and
 * PlayOut each start a view shift and fade the shadow and black backdrop, and each waits for the
 * factory's OnViewShiftComplete before finishing. The close button and the left swipe are only
 * hooked once the slide-in completes, and either one asks the controller to close the panel.
 * DisposeSelf detaches every handler and tween this class can leave behind.
 */
namespace DRAVAVAN.Frontpage.UI
{
    using System;
    using System.Collections.Generic;
    using Altetia.UI;
    using Altetia.UGUI.Controls;
    using Altetia.Util;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using DRAVAVAN.Frontpage.UI.Cells;
    using DRAVAVAN.Frontpage.UI.Cells.SideMenu;
    using DRAVAVAN.Frontpage.Controllers.SideMenu;
    using Frontpage.Data;
    using Frontpage.Data.Content;
    using UI.Controls;

    public class SideMenuLeft : AbstractSideMenuLeft
    {
        #region Launcher UI Objects
        [Header("Main Navigation Cells:")]
		[SerializeField] private SideMenuMyAccountCell m_myAccountCell;
        [SerializeField] private SideMenuNavigationCell m_HomeNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_TrendingNowNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_ShowTutorialCell;

        [Header("Account Admin Navigation Cells:")]
        [SerializeField] private SideMenuNavigationCell m_settingsCell;
        [SerializeField] private SideMenuNavigationCell m_customizeFrontpageNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_tokenBalanceNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_redeemTokensNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_upgradeLinkAccountNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_signOutNavigationCell;

        [Header("Main Navigation Cells:")]
        [SerializeField] private SideMenuNavigationCell m_officialRulesNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_SweepstakesFactsNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_privacyPolicyNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_termsOfServiceNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_adPreferencesNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_aboutFrontpageNavigationCell;
        [SerializeField] private SideMenuNavigationCell m_aboutDRAVAVANNavigationCell;

        [Header("Build Navigation Cells:")]
        [SerializeField] private SideMenuNavigationCell m_BuildNavigationCell;

        [Header("Categories Navigation Group:")]
        [SerializeField] private Transform m_categoriesNavigationGroup;
        [Header("Cheats Navigation Group:")]
        [SerializeField] private Transform m_cheatsNavigationGroup;      

		[Header("Images:")]
		[SerializeField] private Image m_uiShadow;

		[SerializeField] private FPButton m_btnClose;
		/// <summary>
		/// Full-screen backdrop whose alpha PlayIn animates from 0 to 0.8 and PlayOut animates back
		/// to 0.
		/// </summary>
		[SerializeField] private Image m_uiBlackBg;

       #endregion

        #region Controller
		/// <summary>
		/// Set from the InitData argument and cleared in DisposeSelf; every cell click is routed to
		/// its methods.
		/// </summary>
		SideMenuLeftController m_controller;
        #endregion

		/// <summary>
		/// Source of the OnSwipeLeft event, which closes the panel once the slide-in has finished.
		/// </summary>
		[SerializeField] private PassUpVerticalScrollBehaviour m_passUpVerticleScrollBehaviour;

        #region Initialize Methods
        public override void PlayIn()
        {
            // Starts the backdrop fully transparent so the fade below always begins at alpha 0.
            m_uiBlackBg.color = new UnityEngine.Color(0, 0, 0, 0);

            DispatchOnStart();
            // Subscribes before ShiftViewsRight so a shift that completes right away still reaches
            // the handler.
            AppContent.UIFactory.OnViewShiftComplete += HandleOnViewShiftCompletePlayIn;
            AppContent.UIFactory.ShiftViewsRight();
            // Kills any running shadow tween, such as one left by PlayOut, so two fades do not
            // fight over the alpha.
            m_uiShadow.DOKill();
            m_uiShadow.DOFade(1f, 1f).SetEase(Ease.OutQuad);

            RectTransform tempRectTrans = m_uiBlackBg.gameObject.GetComponent<RectTransform>();
            // Sets sizeDelta.x to twice the current rect width and sizeDelta.y to 0; a
            // 400-unit-wide rect gets a sizeDelta of (800, 0).
            tempRectTrans.sizeDelta = new Vector2(tempRectTrans.rect.width * 2, 0);
            m_uiBlackBg.DOKill();
            m_uiBlackBg.DOFade(0.8f ,1f).SetEase(Ease.OutExpo);
        }

        void HandleOnViewShiftCompletePlayIn(object sender, EventArgs e)
        {
            // Unsubscribes first so the later center shift from PlayOut does not run this play-in
            // handler again.
            AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayIn;
            // Close and swipe input are attached only now, so taps or swipes during the slide-in
            // animation are ignored.
            m_btnClose.OnClick += HandleCloseBtnOnClick;
			m_passUpVerticleScrollBehaviour.OnSwipeLeft += HandleOnSwipeLeft;
            PlayInComplete();
        }

        public override void InitData(object _data)
        {
            base.InitData(_data);
            // The argument must be a SideMenuLeftController; any other type gives null here and
            // the handler bindings below cannot be created.
            m_controller = _data as SideMenuLeftController;

			m_myAccountCell.Init(AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_MY_ACCOUNT"), new Texture(), m_controller.HandleMyAccountCellOnClick);
            m_HomeNavigationCell.Init(
			    AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_HOME"),
			    m_controller.HandleHomeNavigationCellOnClick);

            m_TrendingNowNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_MY_FEED"),
                m_controller.TrendingNowNavigationCellOnClick);

            m_ShowTutorialCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_SHOW_TUTORIAL"),
                m_controller.ShowTutorialCellOnClick);


            m_settingsCell.Init(
				AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_SETTINGS"),
                m_controller.SettingsCellOnClick);

            m_customizeFrontpageNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_SELECT_FEATURES"),
                m_controller.CustomizeFrontpageNavigationCellOnClick);

            m_tokenBalanceNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_TOKEN_BALANCE"),
                m_controller.TokenBalanceNavigationCellOnClick);

            m_redeemTokensNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_REDEEM_TOKENS"),
                m_controller.RedeemTokensNavigationCellOnClick);

			m_upgradeLinkAccountNavigationCell.Init(
				AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_UPGRADE_LINK_ACCOUNT"),
				m_controller.HandleUpgradeLinkAccountCellOnClick);

            // UserType 0 selects the guest sign-out copy key; every other value selects the
            // regular one.
            string signOutTxt = AppContent.Instance.UserData.UserType == 0 ? "CP_SIDE_MENU_SIGN_OUT_GUEST" : "CP_SIDE_MENU_SIGN_OUT";
            m_signOutNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy(signOutTxt),
                m_controller.SignOutNavigationCellOnClick);

            m_officialRulesNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_OFFICIAL_RULES"),
                m_controller.OfficialRulesNavigationCellOnClick);

            m_SweepstakesFactsNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_SWEEPSTAKES_FACTS"),
                m_controller.SweepstakesFactsNavigationCellOnClick);

            m_privacyPolicyNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_PRIVACY_POLICY"),
                m_controller.PrivacyPolicyNavigationCellOnClick);

            m_termsOfServiceNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_TERMS_OF_SERVICE"),
                m_controller.TermsOfServiceNavigationCellOnClick);

            m_adPreferencesNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_AD_PREFERENCES"),
                m_controller.AdPreferencesNavigationCellOnClick);

            m_aboutFrontpageNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_ABOUT_FRONTPAGE"),
                m_controller.AboutFrontpageNavigationCellOnClick);

            m_aboutDRAVAVANNavigationCell.Init(
                AppContent.LocaleManagerInstance.GetCopy("CP_SIDE_MENU_ABOUT_DRAVAVAN"),
                m_controller.AboutDRAVAVANNavigationCellOnClick);

            // The ad preferences cell stays visible only when the config flag and IsTRUSTeEnabled
            // are both true.
            m_adPreferencesNavigationCell.gameObject.SetActive (AppContent.Instance.AppData.Config.ShouldShowAdPreferences && AppContent.Instance.AppData.Api.IsTRUSTeEnabled);

            // Maps the CV_BUILD_NUMBER and CV_BUILD_ENV placeholders in the build info copy to the
            // running build number and environment id.
            System.Collections.Generic.Dictionary<string, string> buildInfoReplaceParams = new System.Collections.Generic.Dictionary<string, string>();
            buildInfoReplaceParams.Add ("CV_BUILD_NUMBER", AppContent.Instance.BuildNumber);
            buildInfoReplaceParams.Add ("CV_BUILD_ENV", AppContent.Instance.EnvironmentID);

            string buildVersion = AppContent.LocaleManagerInstance.ReplaceVariables (AppContent.LocaleManagerInstance.GetCopy ("CP_SIDE_MENU_BUILD_INFO"), buildInfoReplaceParams);
            // The build cell only displays text; its empty delegate makes a tap do nothing.
            m_BuildNavigationCell.Init(
                buildVersion,
                delegate { });

            AddCategories (AppContent.Instance.MemCacheManager.CategoryDataVOIterator, m_controller.HandleCategoryCellOnClick);

            if (AppContent.Instance.UserData.UserType == 1)
            {
                // Runs after the cell's Init, so for UserType 1 the upgrade cell is set up but
                // stays hidden.
                m_upgradeLinkAccountNavigationCell.gameObject.SetActive(false);
            }

            // Keeps the shadow transparent until PlayIn fades it to alpha 1.
            m_uiShadow.color = new UnityEngine.Color(1, 1, 1, 0);
        }

		#region PassUp Behaviour Callback
		private void HandleOnSwipeLeft (object sender, EventArgs e)
		{
			// Detaches itself before closing so a second swipe cannot request another close.
			m_passUpVerticleScrollBehaviour.OnSwipeLeft -= HandleOnSwipeLeft;
			m_controller.CloseSidePanel();
		}
		#endregion

        #endregion

        #region Play Out

        public override void PlayOut()
        {
            // Resets the HUD bottom menu before the views shift back to center.
            HUD.HUDBottom.DispatchResetMenu();
            // Subscribes before ShiftViewsCenter for the same reason as in PlayIn; PlayOutComplete
            // is only called from that handler.
            AppContent.UIFactory.OnViewShiftComplete += HandleOnViewShiftCompletePlayOut;
            AppContent.UIFactory.ShiftViewsCenter();
            m_uiShadow.DOKill();
            // Both fades take one second, matching the fades in PlayIn.
            m_uiShadow.DOFade(0f, 1f).SetEase(Ease.OutQuad);


            m_uiBlackBg.DOKill();
            m_uiBlackBg.DOFade(0f ,1f).SetEase(Ease.OutExpo);
        }

        void HandleOnViewShiftCompletePlayOut(object sender, EventArgs e)
        {
            // Detaches before completing so later shifts do not trigger PlayOutComplete again.
            AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayOut;
            PlayOutComplete();
        }

        public override void PlayOutComplete ()
        {
            base.PlayOutComplete();
        }

        #endregion

        #region Add Categories Lists
        /// <summary>
        /// Reads the iterator to its end and creates one cell per category, sorts the cells,
        /// attaches them to the categories group, then appends a Weather cell.
        /// </summary>
        void AddCategories(IEnumerator<CategoryDataVO> categoriesIterator, Action<int, string, string> handleCategoryCellOnClick)
        {
            List<SideMenuCategoryCell> categoriesList = new List<SideMenuCategoryCell>();

            while (categoriesIterator.MoveNext ()) {
                // The as cast gives null if the prefab's cell is not a SideMenuCategoryCell.
                SideMenuCategoryCell categoryCell = Cell.Create ("CategoryCell.prefab") as SideMenuCategoryCell;
                categoryCell.Init (
                    categoriesIterator.Current.CategoryId, 
                    categoriesIterator.Current.Text,
                    categoriesIterator.Current.Color, 
                    categoriesIterator.Current.Action, 
                    handleCategoryCellOnClick);
                categoriesList.Add (categoryCell);
            }

            // Sort the categories by alphabet, so that they show up in a consistent order across sessions.
            categoriesList.Sort (
                (SideMenuCategoryCell a, SideMenuCategoryCell b) => {
                    // string.Compare uses the current culture and places a null name before any
                    // non-null one; for equal names, List.Sort does not keep the original order.
                    return string.Compare (a.CategoryName, b.CategoryName);
                }
            );

            foreach (SideMenuCategoryCell cell in categoriesList) {
                // Cells are attached in sorted order, so their order in the group follows the
                // alphabetical order.
                cell.SetContentPanel (m_categoriesNavigationGroup);
            }

            // Now we will add our weather category.
            SideMenuCategoryCell weatherCategoryCell = Cell.Create ("CategoryCell.prefab") as SideMenuCategoryCell;
            // 8f5cec = rgb (143, 92, 236)
            weatherCategoryCell.Init (
                0,
                "Weather", 
                Altetia.Util.ColorUtil.HexToColor24 ("0x8f5cec"), 
                "weather", 
                handleCategoryCellOnClick);
            // Uses the same click handler as the data-driven categories, so the controller tells
            // Weather apart by its id and action.
            weatherCategoryCell.SetContentPanel (m_categoriesNavigationGroup);
        }
        #endregion

        #region Remove Listeners

        private void HandleCloseBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Detaches before closing so repeated taps during PlayOut do not request the close
            // again.
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
            m_controller.CloseSidePanel();
        }

        public override void RemoveListeners()
        {
            // Only the close button handler is removed here; the swipe handler is detached in
            // HandleOnSwipeLeft and DisposeSelf.
            m_btnClose.OnClick -= HandleCloseBtnOnClick;
        }
        #endregion

        #region Dispose Methods
        protected override void DisposeSelf()
        {
            
            // Both view-shift handlers are removed, so disposal in the middle of either animation
            // leaves no callback on the factory.
            if (AppContent.UIFactory != null)
            {
                AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayOut;
                AppContent.UIFactory.OnViewShiftComplete -= HandleOnViewShiftCompletePlayIn;
            }
            RemoveListeners();
            m_controller = null;
			// The swipe handler is detached before the field is cleared, while the reference to
			// the behaviour is still available.
			m_passUpVerticleScrollBehaviour.OnSwipeLeft -= HandleOnSwipeLeft;
			m_passUpVerticleScrollBehaviour = null;
            // Stops any running fades so no tween keeps changing these images after disposal.
            m_uiShadow.DOKill();
            m_uiBlackBg.DOKill();
            // The base dispose runs last, after all of this class's subscriptions and tweens are
            // released.
            base.DisposeSelf();


        }
        #endregion
    }
}
