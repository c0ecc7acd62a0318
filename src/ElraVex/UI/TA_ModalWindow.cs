/*
 * A singleton modal window that hides and shows by toggling every direct child of its own
 * GameObject. IsVisible reports true as soon as any one child is active. SetContent destroys
 * whatever is under Contents and re-parents the given object there, so the window holds one
 * content object at a time. Set the title and content first, then call Show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex.UI
{
    public class TA_ModalWindow : TA_MonoBehaviourSingleton<TA_ModalWindow>
    {
        public GameObject Contents;
        public Text WindowTitle;

        public static void SetTitle(string title)
        {
            Instance.WindowTitle.text = title;
        }

        public static void Show()
        {
            foreach(Transform child in Instance.transform) {
                child.gameObject.SetActive(true);
            }

            // Moving to the last sibling makes Unity UI draw the window after, and so over, its
            // siblings.
            Instance.transform.SetAsLastSibling();
        }

        public static bool IsVisible()
        {
            foreach (Transform child in Instance.transform)
            {
                if(child.gameObject.activeSelf)
                {
                    return true;
                }
            }

            return false;
        }

        public static void Hide()
        {
            foreach(Transform child in Instance.transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        public static void SetContent(GameObject content)
        {
            foreach (Transform child in Instance.Contents.transform)
            {
                TA_ObjectUtility.Destroy(child.gameObject);
            }

            // Passing false keeps the content's local position, size and scale instead of
            // preserving its world placement.
            content.transform.SetParent(Instance.Contents.transform,false);
        }

    }
}
