// Stand-in for UnityEngine's RectTransform and RectTransformUtility (engine not available here).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle, placed as Unity does: the pivot sits at anchoredPosition from
    /// the anchor reference point inside the parent's rect, and the size is sizeDelta plus the part
    /// of the parent's size that the anchors span. The position itself lives in localPosition.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public RectTransform()
        {
        }

        private Rect ParentRect()
        {
            var parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
        }

        // Where the pivot sits, in the parent's local space, when anchoredPosition is zero.
        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return p.min + Vector2.Scale(p.size, anchor);
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set
            {
                Vector2 p = AnchorReference() + value;
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set
            {
                if (m_SizeDelta == value)
                {
                    return;
                }
                m_SizeDelta = value;
                DimensionsChanged();
            }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { SetAnchorsAndPivot(value, m_AnchorMax, m_Pivot); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { SetAnchorsAndPivot(m_AnchorMin, value, m_Pivot); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { SetAnchorsAndPivot(m_AnchorMin, m_AnchorMax, value); }
        }

        // anchoredPosition and sizeDelta are kept, so the rect moves (and may resize), as in Unity.
        private void SetAnchorsAndPivot(Vector2 min, Vector2 max, Vector2 newPivot)
        {
            Vector2 kept = anchoredPosition;
            Vector2 oldSize = rect.size;
            m_AnchorMin = min;
            m_AnchorMax = max;
            m_Pivot = newPivot;
            anchoredPosition = kept;
            if (rect.size != oldSize)
            {
                DimensionsChanged();
            }
        }

        public Rect rect
        {
            get
            {
                var canvas = GetComponent<Canvas>();
                if (canvas != null)
                {
                    canvas.DriveRect();
                }
                Vector2 size = m_SizeDelta + Vector2.Scale(ParentRect().size, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 delta = m_SizeDelta;
            delta[i] = size - ParentRect().size[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = delta;
        }

        // Unity calls OnRectTransformDimensionsChange on the object and on the children that
        // stretch with it.
        private void DimensionsChanged()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in GetComponents<UIBehaviour>())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.SendRectTransformDimensionsChange();
                }
            }
            for (int i = 0; i < childCount; i++)
            {
                var child = GetChild(i) as RectTransform;
                if (child != null && child.m_AnchorMin != child.m_AnchorMax)
                {
                    child.DimensionsChanged();
                }
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Casts the screen point onto the rect's plane: from the camera, or, without one (a
        /// screen-space overlay canvas, whose units are pixels), straight along +z.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Vector3 origin;
            Vector3 direction;
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                origin = ray.origin;
                direction = ray.direction;
            }
            else
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = Vector3.forward;
            }
            Vector3 normal = rect.rotation * Vector3.back;
            float denominator = Vector3.Dot(normal, direction);
            if (Math.Abs(denominator) < 1e-6f)
            {
                return false;
            }
            float distance = Vector3.Dot(normal, rect.position - origin) / denominator;
            if (distance < 0f)
            {
                return false;
            }
            worldPoint = origin + direction * distance;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out local) && rect.rect.Contains(local);
        }
    }
}
