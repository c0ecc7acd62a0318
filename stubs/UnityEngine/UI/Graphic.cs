// Stand-in for UnityEngine.UI's Graphic, Text, Image, RawImage, VertexHelper and Outline (engine not available here).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Collects a Graphic's mesh; nothing is drawn here, so nothing is kept.</summary>
    public class VertexHelper
    {
        /// <summary>
        /// This stub's Clear does nothing and keeps no vertices, whereas Unity's VertexHelper.Clear
        /// empties the position, colour, UV and index lists it has collected.
        /// </summary>
        public void Clear()
        {
        }
    }

    /// <summary>A visible UI element: colour and raycast target; EventSystem.RaycastAll hits it over its rect.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        internal Canvas FindCanvas()
        {
            return GetComponentInParent<Canvas>();
        }

        /// <summary>
        /// Both dirty methods are empty in this stub, so a change of colour, sprite, texture or
        /// fill marks nothing for rebuild; in Unity they register the graphic with the canvas
        /// update registry for its next rebuild.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        /// <summary>
        /// Only clears the helper here, while Unity's base Graphic fills it with a quad covering
        /// the rect in the graphic's colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Approximate: the longest line at 0.6 x fontSize per character.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.6f;
            }
        }

        /// <summary>Approximate: 1.15 x fontSize per line, lines wrapped at the rect's width when wrapping.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    float lineWidth = line.Length * fontSize * 0.6f;
                    bool wraps = horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && lineWidth > width;
                    lines += wraps ? (int)Math.Ceiling(lineWidth / width) : 1;
                }
                return lines * fontSize * 1.15f;
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        private Sprite m_OverrideSprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        /// <summary>Shown instead of sprite when set; reading it gives the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set
            {
                m_OverrideSprite = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                SetVerticesDirty();
            }
        }

        /// <summary>Sizes the rect to the shown sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown == null || rectTransform == null)
            {
                return;
            }
            // The sprite's rect size is used as it is; Unity's SetNativeSize divides it by the
            // image's pixelsPerUnit (sprite pixels per unit over the canvas reference), so the
            // sizes match Unity only where that ratio is 1.
            Rect r = shown.rect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }
                m_Texture = value;
                SetMaterialDirty();
            }
        }
    }

    /// <summary>Data only: nothing is drawn.</summary>
    public class Outline : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }
}
