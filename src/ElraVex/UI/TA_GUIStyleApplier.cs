/*
 * Applies the assigned TA_GUIStyle to every Graphic and Selectable on this object and its
 * descendants during Awake, unless IgnoreStyle is set or no style is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex.UI
{
    public class TA_GUIStyleApplier : MonoBehaviour {

        public bool IgnoreStyle;
        public TA_GUIStyle Style;

        // Use this for initialization
        void Awake () {
            if (!IgnoreStyle)
            {
                ApplyStyle();
            }
        }

        public void ApplyStyle()
        {
            if (Style == null)
            {
                return;
            }
            ApplyRecursive(this.gameObject);
        }

        void ApplyRecursive(GameObject go)
        {
            foreach (var graphic in go.GetComponents<Graphic>())
            {
                Style.Apply(graphic);
            }
            
            foreach (var selectable in go.GetComponents<Selectable>())
            {
                Style.Apply(selectable);
            }

            foreach (Transform child in go.transform)
            {
                if (child.gameObject.GetComponent<TA_GUIStyleApplier>() != null)
                {
                    // A child that has its own applier is skipped along with its whole subtree,
                    // which its own applier then styles or ignores.
                    continue;
                }
                ApplyRecursive(child.gameObject);
            }
        }

    }
}
