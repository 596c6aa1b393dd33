/*
 * Modal controller that asks for a U.S. zip code and passes a valid one to a caller-supplied
 * callback. Its constructor reads the localized default and instruction text and stores both
 * callbacks; the view reads its text through the properties. After the view loads, the loader is
 * hidden and the input UI animates in one frame later. Confirm tests the input against the
 * pattern. A match goes to the callback and the modal stack closes; otherwise the view shows a
 * localized invalid message. Back calls the close callback and closes the same way, and cleanup
 * drops both callbacks.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using Altetia.Util;
using Altetia.Events;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	/// <summary>
	/// Input Modal Controller
	/// </summary>
    public class InputZipCodeModalController : AbstractModalController
    {
        #region Properties
        
        private readonly string m_strUsZipCodeRegex;
        private readonly string m_strHeaderCopy;
        private readonly string m_strDefaultInput;
        private readonly string m_strInstructions;
        private readonly string m_strPlaceholder;
        private string          m_strError;
        private string          m_strCurrentUserInput;

        private Action<string> m_handleValidZipCode;
        private Action m_handleClose;
		#endregion

		#region Initialization

        public InputZipCodeModalController(string headerCopy, Action<string> HandleValidZipCode, Action HandleClose)
        {
            // "12345", "12345-6789" and "12345 6789" match, because the separator may be a hyphen
            // or whitespace. "1234", "12345-678" and "12345-67890" do not match, because the
            // pattern is anchored at both ends.
            m_strUsZipCodeRegex   = "^\\d{5}(?:[-\\s]\\d{4})?$"; // U.S. zip codes only
            m_strHeaderCopy       = headerCopy;
            // The text is resolved once, when the controller is built, not each time the view
            // reads it.
            m_strDefaultInput     = AppContent.LocaleManagerInstance.GetCopy("CP_ENTER_ZIPCODE_DEFAULT_LBL");
            m_strInstructions     = AppContent.LocaleManagerInstance.GetCopy("CP_ENTER_ZIPCODE_INSTRUCTIONS");
            m_strError            = string.Empty;
            m_strCurrentUserInput = string.Empty;


            // Both callbacks are invoked without null checks below, so callers must pass non-null
            // delegates.
            m_handleValidZipCode = HandleValidZipCode;
            m_handleClose        = HandleClose;
        }

        #endregion

        #region UI Update Properties

        /// <summary>
        /// Gets the header copy.
        /// </summary>
        /// <value>The header copy.</value>
        public string HeaderCopy
        {
            get { return this.m_strHeaderCopy; }
        }


        public string DefaultInput
        {
            get { return this.m_strDefaultInput; }
        }

        public string Instructions
        {
            get { return this.m_strInstructions; }
        }

        public string Error
        {
            get { return this.m_strError; }
        }

        public string CurrentUserInput
        {
            get { return this.m_strCurrentUserInput; }
        }
        #endregion

        protected override void HandleViewOnComplete(object sender, UILoaderEventArgs<AbstractModal> e)
        {
            // Runs first so m_abstractModal is set before the cast in the deferred call.
            base.HandleViewOnComplete(sender, e);

            AppContent.Instance.GlobalLoader.Hide();
            // The play-in animation is scheduled one frame after the loader is hidden rather than
            // run inside this callback.
            UpdateUtil.CallLaterFrames(1, () =>
            {
                (m_abstractModal as ModalInput).AnimateUIIn();
            });

        }

        public void HandleConfirmBtnOnClick(string input)
        {
            // The input is stored before validation, so CurrentUserInput holds the last attempt
            // even when it is rejected.
            m_strCurrentUserInput = input;

            var regex = new System.Text.RegularExpressions.Regex(m_strUsZipCodeRegex);
            // Regex.IsMatch throws ArgumentNullException on null, so the view must pass a string,
            // even an empty one, which fails the match.
            if (regex.IsMatch(input))
            {
                // The caller gets the zip code before the modal stack and this controller are
                // cleared.
                m_handleValidZipCode(input);
                AppContent.UIFactory.ClearModalStack();
                AppContent.UIFactory.Clear(this);
            }
            else
            {
                (m_abstractModal as ModalInput).InvalidInput(AppContent.LocaleManagerInstance.GetCopy("CP_ENTER_ZIPCODE_INVALID"));
            }

        }

        public void HandleBackBtnOnClick()
        {
            // The caller is told first; closing then follows the same order as a successful
            // confirm.
            m_handleClose();
            AppContent.UIFactory.ClearModalStack();
            AppContent.UIFactory.Clear(this);
        }

        public override void Show()
        {
            Show("ModalInput.prefab", null, new string[] { "LibraryAudio" });
        }

        protected override void CleanupController()
        {
            // Releases the caller's delegates so this controller no longer holds them after it is
            // cleared.
            m_handleValidZipCode = null;
            m_handleClose = null;

            base.CleanupController();
        }
    }
}
