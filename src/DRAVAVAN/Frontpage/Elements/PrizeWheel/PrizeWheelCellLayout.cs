/*
 * Arranges a layout group's children on a circle of radius Distance, one equal angular step apart
 * starting at StartAngle, centres their anchors and pivots, and turns each child to face the
 * parent's centre. Each layout-input callback reruns the whole placement, and the driven-transform
 * tracker marks the positioned properties as owned by this layout.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.Elements.PrizeWheel
{
    public class PrizeWheelCellLayout : AbstractPrizeWheelCellLayout
    {
        [SerializeField] private float Distance;
        [SerializeField, Range(0, 360)] private float MinAngle;
        [SerializeField, Range(0, 360)] private float MaxAngle;
        [SerializeField, Range(0, 360)] private float StartAngle;

        private float m_MinAngle;
        private float m_NextRotationAngle = 22.5f;

        public override void CalculateLayoutInputVertical()
        {
            SetCellPosition();
        }

        public override void CalculateLayoutInputHorizontal()
        {
            SetCellPosition();
        }

        private void SetCellPosition()
        {
            this.m_Tracker.Clear();
            if (this.transform.childCount == 0)
                return;

            // The step spans MaxAngle minus the shifted minimum, so the shift widens it: with
            // MinAngle 0, MaxAngle 360 and five children, m_MinAngle is -22.5 and the step is
            // 382.5 / 4 = 95.625 degrees.
            m_MinAngle = MinAngle - m_NextRotationAngle;
            var angle = (MaxAngle - m_MinAngle) / (this.transform.childCount - 1);
            var currAngle = StartAngle;

            for (int i = 0; i < this.transform.childCount; i++)
            {
                RectTransform child = (RectTransform)this.transform.GetChild(i);
                if (child != null)
                {
                    this.m_Tracker.Add(this, child,
                        DrivenTransformProperties.Anchors |
                        DrivenTransformProperties.AnchoredPosition |
                        DrivenTransformProperties.Pivot |
                        DrivenTransformProperties.Rotation);

                    Vector3 vPos = new Vector3(Mathf.Cos(currAngle * Mathf.Deg2Rad), Mathf.Sin(currAngle * Mathf.Deg2Rad), 0);
                    // Negating the vector puts angle 0 at (-Distance, 0), left of the centre, with
                    // 90 degrees directly below it.
                    child.localPosition = -vPos * Distance;

                    child.pivot = child.anchorMax = child.anchorMin = new Vector2(0.5f, 0.5f);
                    currAngle += angle;

                    // World positions are read after localPosition was set, so Atan2 gives the
                    // direction from this child to the parent's centre and the child's x axis is
                    // turned to point inward.
                    var deltaY = transform.position.y - child.position.y;
                    var deltaX = transform.position.x - child.position.x;
                    var angleRad = Mathf.Atan2(deltaY, deltaX);
                    var angleDeg = (180 / Mathf.PI) * angleRad;
                    child.rotation = Quaternion.Euler(0, 0, angleDeg);
                }
            }
        }
    }
}
