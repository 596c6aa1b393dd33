// Stand-in for UnityEngine.UI.Image (engine UI): keeps its sprite and fill amount; SetNativeSize sizes the
// RectTransform to the sprite.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public override void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
}
