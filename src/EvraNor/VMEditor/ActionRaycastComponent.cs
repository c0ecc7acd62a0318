/*
 * Component that switches its required Image between normalColor and highlightColor. It clears the
 * highlight whenever it is enabled or disabled. pos tags which Position this area stands for.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvraNor.VMEditor
{
    [RequireComponent(typeof(Image))]
    [ExecuteInEditMode]
    public class ActionRaycastComponent : MonoBehaviour
    {
        public enum Position
        {
            Before = 0,
            In = 1,
            After = 2,
            InputInner = 3,
            ConditionCheck = 4
        }

        private Image m_image;
        public Position pos;
        public Color normalColor = Color.clear;
        public Color highlightColor = new Color(0f, 0f, 0f, 0.3f);

        public void Highlight(bool highlight)
        {
            // The Image is fetched on the first call, and RequireComponent ensures it exists.
            if (m_image == null)
                m_image = GetComponent<Image>();

            m_image.color = highlight ? highlightColor : normalColor;
        }

        private void OnEnable()
        {
            Highlight(false);
        }

        private void OnDisable()
        {
            Highlight(false);
        }
    }
}
