/*
 * Small GameObject helpers: extension methods that create an empty child under a GameObject or
 * Transform, a camera distance at which given bounds fit the field of view, and a generic wrapper
 * around Object.Destroy.
 */
using System;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// 对象相关工具
    /// </summary>
    public static class TA_ObjectUtility
    {
        public static GameObject AddChild(this GameObject go) {
            GameObject childGo = new GameObject();
            childGo.transform.SetParent(go.transform);
            return childGo;
        }
        public static Transform AddChild(this Transform trs) {
            Transform child = new GameObject().GetComponent<Transform>();
            child.SetParent(trs);
            return child;
        }

        /// <summary>
        /// 相机隔多远可以看到包围盒
        /// http://answers.unity3d.com/questions/419445/move-camera-position-so-that-given-bounds-are-ful.html
        /// </summary>
        public static float CalcMinDistanceToBounds(Camera cam, Bounds bounds)
        {
            var maxSize = Mathf.Max(Mathf.Max(bounds.size.x, bounds.size.y), bounds.size.z);
            // Half the largest box side is divided by the tangent of half the vertical FOV; for
            // example, size 2 with fieldOfView 60 gives 1 / tan(30°) ≈ 1.73.
            var distance = maxSize * 0.5f / Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return distance;
        }

        public static void Destroy<T>(T obj) where T : UnityEngine.Object
        {
            UnityEngine.Object.Destroy(obj);
        }
    }
}
