/*
 * Raises RectTransformChanged each time Unity reports that this object's RectTransform dimensions
 * changed. The null check skips the call when nothing is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElraVex.UI
{
    public class TA_RectTransformChangeListener : UIBehaviour
    {
        public event RectTransformChanged RectTransformChanged;

        protected override void OnRectTransformDimensionsChange()
        {
            if (RectTransformChanged != null)
            {
                RectTransformChanged.Invoke();
            }
        }
    }
}
