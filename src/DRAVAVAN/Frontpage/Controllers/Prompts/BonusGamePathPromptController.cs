/*
 * Shows a bonus game path prompt whose header and body text come from copy keys given to the
 * constructor. When the view loads it hides the global loader and animates in. Confirming clears
 * the prompt, and once play-out ends the controller asks the UI factory to clear itself.
 */
using Altetia.AssetManagement;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;

namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class BonusGamePathPromptController : AbstractPromptController
    {
        private readonly string m_headerCopyKey;
        private readonly string m_bodyCopyKey;

        public BonusGamePathPromptController(string headerCopyKey, string bodyCopyKey ) : base() 
        {
            m_headerCopyKey = headerCopyKey;
            m_bodyCopyKey = bodyCopyKey;
        }

        #region Properties
        public string HeaderCopy
        { 
            // The copy is looked up on every read, so it follows the current locale rather than
            // the one in use when the prompt was built.
            get { return AppContent.LocaleManagerInstance.GetCopy(m_headerCopyKey); }
        }

        public string BodyCopy
        { 
            get { return AppContent.LocaleManagerInstance.GetCopy(m_bodyCopyKey); }
        }
        #endregion

        #region View Complete and Setup

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractPrompt> e)
        {
            base.HandleViewOnComplete(sender, e);

            AppContent.Instance.GlobalLoader.Hide();
            m_abstractPrompt.AnimateUIIn();
        }

        public override void Show()
        {
            Show("BonusGamePathPrompt.prefab", null, new string[] { "LibraryAudio", "LibraryBGUIAssets" });
        }

        #endregion


        #region Prompt Handlers

        public void HandleConfirmBtnOnClick()
        {
            // This clears the prompt view only. The controller is cleared later, from
            // HandleOnPlayOutComplete.
            m_abstractPrompt.ClearSelf();
        }

        #endregion

        #region Event Handlers

        protected override void HandleOnPlayOutComplete(object sender, UIEventArgs e)
        {
            base.HandleOnPlayOutComplete(sender, e);
            // The base handler runs first, so the prompt's listeners are already detached before
            // the factory clears this controller.
            AppContent.UIFactory.Clear(this);
        }

        #endregion

        protected override void CleanupController()
        {
            base.CleanupController();
        }
    }
}
