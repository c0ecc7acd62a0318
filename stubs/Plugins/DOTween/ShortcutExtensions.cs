// Stand-in for DOTween's shortcut extension methods (DOMove, DOMoveX, DOScale, DOFade) on engine objects.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.x, p =>
            {
                Vector3 position = target.position;
                position.x = Snap(Lerp(start, endValue, p), snapping);
                target.position = position;
            });
        }

        /// <summary>
        /// Only a uniform float scale is offered here; DOTween also has a DOScale overload taking a
        /// Vector3.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), false);
        }

        /// <summary>
        /// DOFade exists here only for Graphic; DOTween also offers it on CanvasGroup and other
        /// targets.
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, p =>
            {
                Color color = target.color;
                color.a = Lerp(start, endValue, p);
                target.color = color;
            });
        }

        /// <summary>A tween between the getter's value at startup and endValue.</summary>
        internal static Tweener Vector(Object target, float duration, System.Func<Vector3> getter,
            System.Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = getter(), p =>
            {
                Vector3 value = start + (endValue - start) * p;
                if (snapping)
                {
                    value = new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
                }
                setter(value);
            });
        }

        internal static float Lerp(float from, float to, float p)
        {
            return from + (to - from) * p;
        }

        static float Snap(float value, bool snapping)
        {
            return snapping ? Mathf.Round(value) : value;
        }
    }
}
