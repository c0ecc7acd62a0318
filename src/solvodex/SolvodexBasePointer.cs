using UnityEngine;
using UnityEngine.EventSystems;

namespace solvodex {
    /// <summary>
    /// Abstract component each specific pointer implementation extends
    /// </summary>
    public abstract class SolvodexBasePointer : MonoBehaviour, ISolvodexPointer {
        /// <summary>
        /// Called by framework to register pointer when created.
        /// </summary>
        protected virtual void Start() {
            // Registration happens only here, so an override of Start must call base.Start() or
            // SolvodexPointerManager never learns of this pointer.
            SolvodexPointerManager.OnPointerCreated(this);
        }

        /////////////////////////////////////
        // IPointer implementation
        /////////////////////////////////////

        /// <summary>
        /// Override this method to return the transform this pointer is located on.
        /// A pointer's transform defines its origin and forward direction for intersecting with other objects in the scene.
        /// If you need the your pointer rendered in a certain way or location,
        /// simply apply them to your pointer's transform in the Unity editor.
        /// </summary>
        /// <returns>The transform this pointer is located on.</returns>
        public virtual Transform GetPointerTransform() {
            return transform;
        }

        /// <summary>
        /// Override this method to do whatever setup needed when your pointer is made active by the framework.
        /// Called when this pointer is made active by the input module.
        /// This can happen multiple times during the lifetime of this pointer.
        /// </summary>
        public abstract void OnInputModuleEnabled();

        /// <summary>
        /// Override this method to do whatever cleanup needed when your pointer is made inactive.
        /// Called when this pointer is made inactive by the framework.
        /// This can happen multiple times during the lifetime of this pointer.
        /// </summary>
        public abstract void OnInputModuleDisabled();

        /// <summary>
        /// Override this method to notify the pointer when the current raycast target has changed to a new raycast target.
        /// The new target object is passed as arguments to this method.
        /// 
        /// In the case that no new target is being hit, the previous target's PointerEventHandler's OnPointerExit method
        /// will be called and the new target values will contain null and zeroed-out data.
        /// </summary>
        /// <param name="targetObject">The GameObject the pointer is hitting.</param>
        /// <param name="intersectionPosition">The position in world space that the pointer is intersecting with the target object.</param>
        /// <param name="intersectionRay">The ray from the pointer's origin to the intersection position.</param>
        /// <param name="isInteractive">Whether or not the target object has a PointerEventHandler component and will handle input events.</param>
        public abstract void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);

        /// <summary>
        /// Override this method to handle pointer hover data updates.
        /// This is an optional step - you can use the data reported by this method for debugging purposes.
        ///
        /// Called every Update while the pointer is intersecting with a target.
        /// </summary>
        /// <param name="targetObject">The GameObject the pointer is hitting.</param>
        /// <param name="intersectionPosition">The position in world space that the pointer is intersecting with the target object.</param>
        /// <param name="intersectionRay">The ray from the pointer's origin to the intersection position.</param>
        /// <param name="isInteractive">Whether or not the target object has a PointerEventHandler component and will handle input events.</param>
        public abstract void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);

        /// <summary>
        /// Override this method to notify the pointer is no longer hitting a target.
        /// </summary>
        /// <param name="targetObject">The GameObject the pointer was previously hitting.</param>
        public abstract void OnPointerExit(GameObject targetObject);

        /// <summary>
        /// Override this method to notify the framework your pointer's input is pressed. This is used for click down events.
        /// </summary>
        public abstract void OnPointerClickDown();

        /// <summary>
        /// Override this method to notify the framework your pointer's input has been released.
        /// This may be called even when your pointer is not intersecting a target.
        /// When this method is called, the framework will generate a Unity pointer click event if a previous ButtonDown 
        /// event has happened and the pointer is still intersecting the same target object as ButtonDown.
        /// </summary>
        public abstract void OnPointerClickUp();

        /// <summary>
        /// Override this method to return the current maximum pointer distance from its origin.
        /// This value is used to calculate the global maximum pointer distance and apply it to Unity's CameraEvent.
        /// </summary>
        /// <returns>The current maximum pointer distance from its origin.</returns>
        public abstract float GetMaxPointerDistance();

        /// <summary>
        /// Override this method to return the radius of the pointer's cursor.
        /// This value is used to calculate the global maximum pointer radius and apply it to Unity's CameraEvent.
        /// </summary>
        /// <param name="innerRadius">The inner radius of the pointer cursor.</param>
        /// <param name="outerRadius">The outer radius of the pointer curson.</param>
        public abstract void GetPointerRadius(out float innerRadius, out float outerRadius);
    }
}
