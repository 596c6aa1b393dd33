// Stand-in for UnityEngine.UI.Scrollbar (engine UI): size and value kept in [0, 1]; a change of value fires
// onValueChanged. A ScrollRect sets both from its content and follows the value.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField]
		private float m_Value;
		[SerializeField]
		private float m_Size = 0.2f;
		[SerializeField]
		private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp01(value);
				if (m_Value == newValue) return;
				m_Value = newValue;
				m_OnValueChanged.Invoke(newValue);
			}
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}

		public ScrollEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}
	}
}
