/*
 * Shows the level-up prompt in the upper layer and holds back its entrance until the intro
 * tutorial is finished. After the view loads, it hides the global loader. It then animates the
 * prompt in at once if the tutorial is complete, or otherwise waits for
 * TutorialController.OnComplete. Once the prompt is animating in, its particle effect is scheduled
 * duration+1 seconds later. After play-out, the controller asks the factory to clear it.
 */
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.HUD;
using System;
namespace DRAVAVAN.Frontpage.Controllers.Prompts
{
    public class LevelUpUpperPromptController : AbstractUpperPromptController
    {
        private float duration;
        /// <summary>
        /// d is the base for the particle delay; with the default of 0, the particles start one
        /// second after the entrance animation begins.
        /// </summary>
        public LevelUpUpperPromptController(float d = 0)
        {
            duration = d;
        }

        protected override void HandleViewOnComplete (object sender, UILoaderEventArgs<AbstractUpperPrompt> e)
        {
            base.HandleViewOnComplete (sender,e);

            AppContent.Instance.GlobalLoader.Hide();

            if (AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
            {
                ShowPrompt();
            }
            else
            {
                // This subscription is removed either when the tutorial completes or in
                // CleanupController, so clearing the prompt earlier does not leave the handler
                // attached.
                TutorialController.OnComplete += IntroTutorialControllerOnComplete;
            }
        }

        public void HandleDravavanStatusBtnOnClick()
        {
            m_abstractPrompt.ClearSelf();
        }

        public override void Show()
        {

            Show ("UpperPromptLevelUp.prefab", null, new string[] {"LibraryAudio", "LibraryBGUIAssets", "LibraryCommonUIAssets"});
        }

        private void ShowPrompt()
        {
            m_abstractPrompt.AnimateUIIn();

            // The cast expects the loaded prefab to be an UpperPromptLevelUp; with duration 2,
            // PlayParticles runs 3 seconds after AnimateUIIn.
            UpdateUtil.CallLaterSeconds(duration+1, (m_abstractPrompt as UpperPromptLevelUp).PlayParticles);
        }

        protected override void HandleOnPlayOutComplete (object sender, UIEventArgs e)
        {
            base.HandleOnPlayOutComplete (sender, e);        
            // Going through the factory resets its upper-prompt slot before the factory calls
            // ClearSelf, which empties the layer.
            AppContent.UIFactory.Clear (this);
        }

        private void IntroTutorialControllerOnComplete (object sender, EventArgs e)
        {
            TutorialController.OnComplete -= IntroTutorialControllerOnComplete;
            ShowPrompt();
        }

        protected override void CleanupController()
        {
            TutorialController.OnComplete -= IntroTutorialControllerOnComplete;   
            
            base.CleanupController();         
        }
    }
}
