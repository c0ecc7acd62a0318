using UnityEngine;
using UnityEngine.UI;

namespace ElraVex.UI
{
    /// <summary>
    /// A shared colour style (an asset) that TA_GUIStyleApplier puts on a UI subtree: texts get
    /// TextColor, other graphics BackgroundColor, and the image of a selectable SelectableColor.
    /// </summary>
    public class TA_GUIStyle : ScriptableObject
    {
        public Color TextColor = Color.black;
        public Color BackgroundColor = Color.white;
        public Color SelectableColor = Color.white;

        public void Apply(Graphic graphic)
        {
            graphic.color = graphic is Text ? TextColor : BackgroundColor;
        }

        public void Apply(Selectable selectable)
        {
            if (selectable.image != null)
            {
                selectable.image.color = SelectableColor;
            }
        }
    }
}
