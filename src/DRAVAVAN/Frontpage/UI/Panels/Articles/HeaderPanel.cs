/*
 * Shows an article's headline and date, and hands both labels to callers as a list so they can be
 * adjusted together. The list is built in Awake, so GetResizableText returns null if it is called
 * before Awake.
 */
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Net;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Articles
{
    public class HeaderPanel : Panel
    {
        #region Fields

        [SerializeField]
        private TextMeshProUGUI m_lblHeadline = null;

        [SerializeField]
        private TextMeshProUGUI m_lblDate = null;

        private List<TextMeshProUGUI> m_lstResizableText;

        #endregion

        #region Constructor

        public HeaderPanel() { }

        public override void Awake()
        {
            base.Awake();

            // The list always holds exactly two labels, headline first and then date.
            m_lstResizableText = new List<TextMeshProUGUI>();
            m_lstResizableText.Add(m_lblHeadline);
            m_lstResizableText.Add(m_lblDate);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The same list instance is returned each time, not a copy, so a caller's changes to it
        /// are seen here.
        /// </summary>
        public List<TextMeshProUGUI> GetResizableText()
        {
            return m_lstResizableText;
        }

        public void Init(string headline, string date)
        {
            m_lblHeadline.text = headline;
            m_lblDate.text = date;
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
