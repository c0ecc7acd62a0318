// Stand-in for UnityEngine.UI's layout components and GraphicRaycaster (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Layout settings as data only: children are not moved.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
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
