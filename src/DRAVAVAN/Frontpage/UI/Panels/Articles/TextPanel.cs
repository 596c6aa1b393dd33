/*
 * Shows an article's body text in one label and exposes that label in a one-item list, so callers
 * can adjust it alongside other panels' labels. The list exists only after Awake.
 */
using System.Collections.Generic;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Articles
{
    public class TextPanel : Panel
    {
        #region Fields

        [SerializeField]
        private TextMeshProUGUI m_lblArticleText = null;

        private List<TextMeshProUGUI> m_lstResizableText;

        #endregion

        #region Constructor

        public TextPanel() { }

        public override void Awake()
        {
            base.Awake();

            m_lstResizableText = new List<TextMeshProUGUI>();
            // The list holds only the body label.
            m_lstResizableText.Add(m_lblArticleText);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The same list instance is returned on every call.
        /// </summary>
        public List<TextMeshProUGUI> GetResizableText()
        {
            return m_lstResizableText;
        }

        public void Init(string articleText)
        {
            m_lblArticleText.text = articleText;
        }

        #endregion

        #region Private methods

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

        #endregion
    }
}
