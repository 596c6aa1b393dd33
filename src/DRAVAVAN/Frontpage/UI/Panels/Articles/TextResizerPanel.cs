/*
 * A text-size control: a button shows or hides a slider and its two letter icons, and every slider
 * change is passed to a caller-supplied action. Awake hides the slider, and Init sets its start
 * value and wires both listeners.
 */
using System;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Panels.Articles
{
    public class TextResizerPanel : Panel
    {
        #region Fields

        [SerializeField]
        private GameObject m_goSmallA = null;

        [SerializeField]
        private GameObject m_goBigA = null;
        
        [SerializeField]
        private FPButton m_btnResizeText = null;

        [SerializeField]
        private Slider m_uiSlider = null;

        private bool m_bIsSliderActive;
        private Action<float> m_handleOnSliderUpdate;

        #endregion

        #region Constructor

        public TextResizerPanel() { }

        public override void Awake()
        {
            base.Awake();

            // The slider and icons start hidden until the first tap.
            m_bIsSliderActive = false;
            SetSliderActive(m_bIsSliderActive);
        }

        #endregion

        #region Public methods

        public void Init(float normalizedSliderValue, Action<float> handleOnSliderUpdate)
        {
            // The value is set before the listener is added, so this starting value does not call
            // the action.
            m_uiSlider.value = normalizedSliderValue;
            m_handleOnSliderUpdate = handleOnSliderUpdate;

            m_btnResizeText.OnClick += HandleResizeTextBtnOnClick;
            // The action receives the slider's value as it stands, for example 0.5 at the halfway
            // point.
            m_uiSlider.onValueChanged.AddListener(HandleSliderValueChanged);
        }

        #endregion

        #region Private methods

        private void SetSliderActive(bool isActive)
        {
            m_goSmallA.SetActive(isActive);
            m_goBigA.SetActive(isActive);
            m_uiSlider.gameObject.SetActive(isActive);
        }

        private void HandleResizeTextBtnOnClick(object sender, UGUIInteractionEventArgs e)
        {
            // Each tap flips visibility: the first shows the slider and the second hides it again.
            m_bIsSliderActive = !m_bIsSliderActive;
            SetSliderActive(m_bIsSliderActive);
        }

        private void HandleSliderValueChanged(float newValue)
        {
            m_handleOnSliderUpdate.Invoke(newValue);
        }

        protected override void DisposeSelf()
        {
            m_btnResizeText.OnClick -= HandleResizeTextBtnOnClick;
            // The same delegate must be passed to RemoveListener as was added, which it is, so the
            // listener is really detached.
            m_uiSlider.onValueChanged.RemoveListener(HandleSliderValueChanged);

            base.DisposeSelf();
        }

        #endregion
    }
}
