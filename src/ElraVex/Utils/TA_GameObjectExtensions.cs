using System;
using System.Linq;
using UnityEngine;

namespace ElraVex.Utils
{
    public static class TA_GameObjectExtensions
    {
        /// <summary>
        /// 判断是否是预制体
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">在运行才有用</exception>
        public static bool IsPrefab(this GameObject go)
        {
            // Only usable in play mode; in the editor outside play mode this always throws.
            if (Application.isEditor && !Application.isPlaying)
            {
                throw new InvalidOperationException("Does not work in edit mode");
            }

            //preRefab 好像默认为-1
            return go.scene.buildIndex < 0;
        }

        /// <summary>
        /// 估算出当前对象子节点的bouds
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static Bounds CalculateBounds(this GameObject g)
        {
            Transform root = g.transform;
            // Depth-first, so the root's own renderer wins if it has one; this renderer seeds the
            // box.
            Renderer rooRen = root.GetComponentInChildren<Renderer>(true); // true 说明请你返回第一个可用的 Renderer，而不管它是否使能。
            if (rooRen)
            {
                Bounds totalBounds = rooRen.bounds;

                //如果Renderer Component的Bounds属性不工作就用这个 
                if (totalBounds.size == Vector3.zero && totalBounds.center != rooRen.transform.position) 
                {
                    totalBounds = TransformBounds(rooRen.transform.localToWorldMatrix, totalBounds);
                }

                // The seed renderer is met again if it sits below the root, which leaves the box
                // unchanged.
                CalculateBounds(root, ref totalBounds);

                // Only an all-zero extent is replaced, giving size 1; a flat box with one zero
                // axis is kept as is.
                if (totalBounds.extents == Vector3.zero)
                {
                    totalBounds.extents = new Vector3(0.5f, 0.5f, 0.5f);
                }
                return totalBounds;
            }
            // The constructor takes size, so this box has extents 0.25, half the fallback used
            // above.
            return new Bounds(root.position, new Vector3(0.5f, 0.5f, 0.5f));
        }

        /// <summary>
        /// Recurses into every child, so renderers at any depth are merged; the transform passed in
        /// is not examined itself.
        /// </summary>
        private static void CalculateBounds(Transform t, ref Bounds totalBounds)
        {
            foreach (Transform child in t)
            {
                Renderer childRen = child.GetComponent<Renderer>();
                if (childRen)
                {
                    Bounds childBounds = childRen.bounds;

                    //如果Renderer Component的Bounds属性不工作就用这个 
                    if (childBounds.size == Vector3.zero && childBounds.center != childRen.transform.position)
                    {
                        childBounds = TransformBounds(childRen.transform.localToWorldMatrix, childBounds);
                    }

                    // Covering both corners grows the total box to enclose the whole child box.
                    totalBounds.Encapsulate(childBounds.min);
                    totalBounds.Encapsulate(childBounds.max);
                }

                CalculateBounds(child, ref totalBounds);
            }
        }

        /// <summary>
        /// Calculates the bounds of an AABB that has been rotated / scaled by a matrix.
        /// Since rotating an AABB can cause the resulting bounds to be larger than the original bounds, you might ask why anyone would want that.
        /// The answer is LOD.
        /// Bottom line is, a large, highly rotated AABB will supply the same results as the original bounds, without any linearly proportional calculations.
        /// In tests, rotating 1 AABB 360 degrees in 1 degree increments and measuring the width of the bounds, this method returns the same result more than 99% of the time.
        /// 
        /// from:http://answers.unity3d.com/questions/361275/cant-convert-boundstransform-to-world-from-renderb.html
        /// </summary>
        public static Bounds TransformBounds(Matrix4x4 matrix, Bounds bounds)
        {
            var center = matrix.MultiplyPoint(bounds.center);

            // transform the local extents' axes
            var extents = bounds.extents;
            // Example: a 90 degree turn about Y maps extents (2,1,3) to (3,1,2); at 45 degrees x
            // and z both become (2+3)*0.707, about 3.54.
            var axisX = matrix.MultiplyVector(new Vector3(extents.x, 0, 0));
            var axisY = matrix.MultiplyVector(new Vector3(0, extents.y, 0));
            var axisZ = matrix.MultiplyVector(new Vector3(0, 0, extents.z));

            // sum their absolute value to get the world extents
            extents.x = Mathf.Abs(axisX.x) + Mathf.Abs(axisY.x) + Mathf.Abs(axisZ.x);
            extents.y = Mathf.Abs(axisX.y) + Mathf.Abs(axisY.y) + Mathf.Abs(axisZ.y);
            extents.z = Mathf.Abs(axisX.z) + Mathf.Abs(axisY.z) + Mathf.Abs(axisZ.z);

            return new Bounds { center = center, extents = extents };
        }

        /// <summary>
        /// 生成预制体,如果预制体为空返回空
        /// </summary>
        /// <returns></returns>
        public static GameObject InstantiatePrefab(this GameObject prefab,Vector3 position,Quaternion rotation)
        {
            // Unity's == also treats destroyed objects as null, so those return null too.
            if (prefab == null)
            {
                return null;
            }
            return GameObject.Instantiate(prefab, position, rotation);
        }
    }
}
