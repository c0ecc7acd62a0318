// Runtime-editor layer of the project: editable scene objects.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ElraVex
{
    [Serializable]
    public class TA_ExposeToEditorEvent : UnityEvent<TA_ExposeToEditor>
    {
    }

    /// <summary>
    /// Marks a scene object as editable: it can be selected, and it is an actor of the block
    /// programs. On Awake it adds a TA_Actor (unless one is there) and initialises it with this
    /// component, so the actor follows this object's Selected and Unselected events.
    /// </summary>
    public class TA_ExposeToEditor : MonoBehaviour
    {
        public TA_BoundsType BoundsType;
        public TA_ResourceType ResType;
        public Bounds CustomBounds;

        public TA_ExposeToEditorEvent Selected = new TA_ExposeToEditorEvent();
        public TA_ExposeToEditorEvent Unselected = new TA_ExposeToEditorEvent();

        private void Awake()
        {
            TA_Actor actor = GetComponent<TA_Actor>();
            if (actor == null)
            {
                actor = gameObject.AddComponent<TA_Actor>();
            }
            // TA_Actor.Init registers the actor with the scene's UI overlay.
            if (TA_SceneManager.Instance != null && TA_SceneManager.Instance.uiSceneManager != null)
            {
                actor.Init(this);
            }
            else
            {
                Debug.LogWarning("TA_ExposeToEditor: no TA_SceneManager, actor " + name + " not initialised.");
            }
        }

        /// <summary>
        /// Names the object and its overlay in the scene.
        /// </summary>
        public void SetName(string newName)
        {
            gameObject.name = newName;
            TA_Actor actor = GetComponent<TA_Actor>();
            if (actor != null && actor.uiActor != null)
            {
                actor.uiActor.name = newName;
            }
        }

        /// <summary>
        /// A click on the object (outside play mode) selects it.
        /// </summary>
        private void OnMouseUp()
        {
            if (!TA_EditorApplication.IsPlaying)
            {
                TA_EditorSelection.activeObject = gameObject;
            }
        }
    }
}
