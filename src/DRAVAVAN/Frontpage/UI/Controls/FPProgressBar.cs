/*
 * Progress bar that sets the fill image's width to the background's Awake-time width times
 * Progress. The fill's height stays equal to the background's.
 */
using Altetia.Core;
using Altetia.Events;
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using UnityEngine.UI;
using Altetia.UGUI.Controls;
using TMPro;

namespace DRAVAVAN.Frontpage.UI.Controls {

	public class FPProgressBar : KMonoBehaviour {
		#region variables

		#region Inspector fields

		[SerializeField]
		public Image BG;
		[SerializeField]
		public Image Fill;

		[SerializeField]
		public TextMeshProUGUI ProgressLbl;

		#endregion

		#region Private Fields
		private float m_Progress;
		private Vector2 m_BGSizeDelta;

		#endregion

		#region Public Properties
		public float Progress { 
			get {	return m_Progress;	}
			set {
				// Resizes only when the value changes. Values outside 0 to 1 are applied as they
				// are.
				if (value != m_Progress) {
					m_Progress = value;
					UpdateProgress();
				}
			}	
		}
		#endregion
		#endregion

		private string Label {
			get { return ProgressLbl.text;}
			set { ProgressLbl.text = value;}
		}

		public override void Awake (){
			m_BGSizeDelta = BG.rectTransform.sizeDelta;
			UpdateProgress();

			base.Awake ();
		}

		private void UpdateProgress (){
			// With a 200-unit background, Progress 0.25 gives a 50-unit fill, and 1.5 would give
			// 300.
			Fill.rectTransform.sizeDelta = new Vector2 (m_BGSizeDelta.x * m_Progress, m_BGSizeDelta.y);
		}
	}
}
