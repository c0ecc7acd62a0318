/*
 * Defines what a pointer must provide to the Solvodex input module: enable and disable
 * notifications, enter, hover, exit and click callbacks, and queries for reach, transform and
 * radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace solvodex
{
    // Implement this interface to provide pointer functionality to Solvodex input module
    public interface ISolvodexPointer
    {
        void OnInputModuleEnabled();

        void OnInputModuleDisabled();
        
        void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);

        void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);

        void OnPointerExit(GameObject targetObject);

        void OnPointerClickDown();

        void OnPointerClickUp();

        float GetMaxPointerDistance();

        Transform GetPointerTransform();

        /// <summary>
        /// Both radii are out parameters, so every implementation must assign each of them before
        /// returning.
        /// </summary>
        void GetPointerRadius(out float innerRadius, out float outerRadius);
    }

    /// <summary>
    /// Deriving from IEventSystemHandler lets Unity's ExecuteEvents route hover events to
    /// components implementing this.
    /// </summary>
    public interface ISolvodexPointerHoverHandler : IEventSystemHandler
    {
        void OnSolvodexPointerHover(PointerEventData eventData);
    }
}
