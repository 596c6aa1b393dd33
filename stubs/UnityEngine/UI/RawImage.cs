// Stand-in for UnityEngine.UI.RawImage (engine UI): keeps its texture; SetNativeSize sizes the
// RectTransform to the texture's width and height.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public override void SetNativeSize()
		{
			if (m_Texture == null || rectTransform == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
		}
	}
}
