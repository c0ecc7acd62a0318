// Stand-in for UnityEngine.UI's layout components and GraphicRaycaster (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Layout settings as data only: children are not moved, except by HorizontalLayoutGroup.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    /// <summary>Places its active children side by side from its left edge, once a frame (after Update).</summary>
    public class HorizontalLayoutGroup : LayoutGroup
    {
        protected virtual void LateUpdate()
        {
            float x = ((RectTransform)transform).rect.xMin;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                {
                    child.localPosition = new Vector3(x - child.rect.xMin, child.localPosition.y, child.localPosition.z);
                    x += child.rect.width;
                }
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
    }

    /// <summary>Marks a canvas as clickable; EventSystem.RaycastAll does the raycasting.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
