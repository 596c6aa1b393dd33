// Stand-in for UnityEngine.UI.LayoutGroup, HorizontalOrVerticalLayoutGroup and VerticalLayoutGroup
// (engine UI). A layout group runs its layout passes (input horizontal, set horizontal, input vertical,
// set vertical) at the end of a frame after it is enabled or its children change, as the engine's layout
// rebuild does. The stock vertical group keeps no sizes and moves nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		protected DrivenRectTransformTracker m_Tracker;

		private bool m_Dirty;
		private int m_LastChildCount = -1;

		protected RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void CalculateLayoutInputHorizontal() { }
		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		protected void SetDirty()
		{
			m_Dirty = true;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetDirty();
		}

		protected override void OnDisable()
		{
			m_Tracker.Clear();
			base.OnDisable();
		}

		protected virtual void LateUpdate()
		{
			int childCount = transform.childCount;
			if (!m_Dirty && childCount == m_LastChildCount) return;
			m_Dirty = false;
			m_LastChildCount = childCount;
			CalculateLayoutInputHorizontal();
			SetLayoutHorizontal();
			CalculateLayoutInputVertical();
			SetLayoutVertical();
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public override void CalculateLayoutInputVertical() { }
		public override void SetLayoutHorizontal() { }
		public override void SetLayoutVertical() { }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
