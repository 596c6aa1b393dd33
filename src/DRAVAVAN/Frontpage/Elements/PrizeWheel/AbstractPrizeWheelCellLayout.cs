/*
 * Serves as the base for prize-wheel cell layouts: a Unity LayoutGroup whose four layout callbacks
 * are empty until a subclass overrides them, with transform and gameObject properties that cache
 * the base component references.
 */
using UnityEngine.UI;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Elements.PrizeWheel
{
    public abstract class AbstractPrizeWheelCellLayout : LayoutGroup
    {
        private Transform m_Transform;
        private GameObject m_GameObject;

        protected AbstractPrizeWheelCellLayout()
        {
        }

        /// <summary>
        /// The assignment inside the null check fetches base.transform on the first read only;
        /// later reads return the stored field.
        /// </summary>
        public new Transform transform { get { return m_Transform ?? (m_Transform = base.transform); } }
        public new GameObject gameObject { get { return m_GameObject ?? (m_GameObject = base.gameObject); } }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void CalculateLayoutInputHorizontal()
        {
        }

        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
        }
    }
}
