// Stand-in for UnityEngine.UI.Slider (engine UI): value is clamped to [m_MinValue, m_MaxValue] and fires
// onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField]
		private float m_MinValue = 0f;
		[SerializeField]
		private float m_MaxValue = 1f;
		[SerializeField]
		private float m_Value;
		[SerializeField]
		private SliderEvent m_OnValueChanged = new SliderEvent();

		public virtual float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		private void Set(float input)
		{
			// Unlike Unity's Slider, this stub neither rounds for wholeNumbers nor updates the
			// fill and handle visuals.
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}
}
