// Runtime-editor layer of the project: the editor selection.
using System;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// The object selected in the scene editor. Changing it raises Unselected on the old object's
    /// TA_ExposeToEditor and Selected on the new one's, moves the TA_SelectionGizmo to the new
    /// object, and then raises SelectionChanged with the previous selection.
    /// </summary>
    public static class TA_EditorSelection
    {
        public static event Action<UnityEngine.Object[]> SelectionChanged;

        private static UnityEngine.Object s_active;

        public static UnityEngine.Object activeObject
        {
            // A destroyed object reads as null.
            get { return s_active != null ? s_active : null; }
            set { Select(value); }
        }

        public static GameObject activeGameObject
        {
            get { return ToGameObject(activeObject); }
        }

        private static void Select(UnityEngine.Object next)
        {
            // A destroyed object selects nothing.
            if (next == null)
            {
                next = null;
            }
            UnityEngine.Object previous = s_active;
            if (ReferenceEquals(previous, next))
            {
                return;
            }
            s_active = next;

            GameObject left = ToGameObject(previous);
            GameObject joined = ToGameObject(next);
            if (left != null && left != joined)
            {
                TA_SelectionGizmo gizmo = left.GetComponent<TA_SelectionGizmo>();
                if (gizmo != null)
                {
                    gizmo.Removing = true;
                    UnityEngine.Object.Destroy(gizmo);
                }
                TA_ExposeToEditor expose = left.GetComponent<TA_ExposeToEditor>();
                if (expose != null)
                {
                    expose.Unselected.Invoke(expose);
                }
            }
            if (joined != null && joined != left)
            {
                TA_SelectionGizmo present = joined.GetComponent<TA_SelectionGizmo>();
                if (present == null || present.Removing)
                {
                    joined.AddComponent<TA_SelectionGizmo>();
                }
                TA_ExposeToEditor expose = joined.GetComponent<TA_ExposeToEditor>();
                if (expose != null)
                {
                    expose.Selected.Invoke(expose);
                }
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(previous != null ? new UnityEngine.Object[] { previous } : new UnityEngine.Object[0]);
            }
        }

        private static GameObject ToGameObject(UnityEngine.Object o)
        {
            if (o == null)
            {
                return null;
            }
            GameObject go = o as GameObject;
            if (go != null)
            {
                return go;
            }
            Component component = o as Component;
            return component != null ? component.gameObject : null;
        }
    }
}
