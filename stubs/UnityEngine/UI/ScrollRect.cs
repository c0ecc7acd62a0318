// Stand-in for UnityEngine.UI's ScrollRect (engine not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Moves its content inside the viewport (its own rect when no viewport is set). The normalized
    /// positions are computed from the two rects as in Unity (0 = bottom/left edge shown, 1 = top/
    /// right); dragging moves the content by the pointer's delta, kept inside the viewport.
    /// onValueChanged fires in LateUpdate when the content moved.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private RectTransform m_Viewport;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public bool horizontal = true;
        public bool vertical = true;

        private Vector3 m_PrevContentPosition;
        private bool m_HasPrev;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        // The content's rect in the view's local space.
        private Rect ContentBounds()
        {
            RectTransform view = ViewRect;
            Rect r = m_Content.rect;
            Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
            Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Rect view = ViewRect.rect;
            Rect bounds = ContentBounds();
            float hidden = bounds.size[axis] - view.size[axis];
            if (hidden <= 0f)
            {
                return view.min[axis] > bounds.min[axis] ? 1f : 0f;
            }
            return (view.min[axis] - bounds.min[axis]) / hidden;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Rect view = ViewRect.rect;
            Rect bounds = ContentBounds();
            float hidden = bounds.size[axis] - view.size[axis];
            float wantedMin = view.min[axis] - value * hidden;
            MoveContent(axis, wantedMin - bounds.min[axis]);
        }

        // Moves the content by an amount given in the view's local units.
        private void MoveContent(int axis, float amount)
        {
            if (Math.Abs(amount) < 0.001f)
            {
                return;
            }
            Vector3 offset = Vector3.zero;
            offset[axis] = amount;
            RectTransform view = ViewRect;
            Vector3 world = view.TransformPoint(offset) - view.TransformPoint(Vector3.zero);
            m_Content.position = m_Content.position + world;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(value, 1); }
        }

        /// <summary>
        /// Unity records where the pointer and the content started here and marks a drag in
        /// progress; this stub does nothing, so OnDrag relies on each event's delta alone.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        /// <summary>Follows the pointer along the enabled axes, clamped so no gap opens at an edge.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Unity also ignores the drag while the ScrollRect is inactive; this stub does not
            // check that.
            if (m_Content == null || eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            RectTransform view = ViewRect;
            Vector3 localDelta = view.InverseTransformPoint(view.position + (Vector3)eventData.delta);
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !horizontal : !vertical)
                {
                    continue;
                }
                float before = GetNormalized(axis);
                MoveContent(axis, localDelta[axis]);
                // Unity's default Elastic movement lets the content overshoot and then springs it
                // back; this stub always clamps, as Unity's Clamped movement type does.
                if (ContentBounds().size[axis] > view.rect.size[axis])
                {
                    float now = GetNormalized(axis);
                    if (now < 0f || now > 1f)
                    {
                        SetNormalized(Mathf.Clamp01(now), axis);
                    }
                }
                else
                {
                    SetNormalized(before, axis);
                }
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Unity also applies inertia and elastic return here and updates scrollbars; this stub
        /// only fires the event when localPosition has changed.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            Vector3 now = m_Content.localPosition;
            if (m_HasPrev && now != m_PrevContentPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
            }
            m_PrevContentPosition = now;
            m_HasPrev = true;
        }
    }
}
