// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer (engine UI): plain components that keep
// their values; nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private float m_ScaleFactor = 1f;

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value; }
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_Alpha = 1f;
		[SerializeField]
		private bool m_BlocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}

	public sealed class CanvasRenderer : Component
	{
	}
}
