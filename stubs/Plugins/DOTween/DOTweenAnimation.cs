// Stand-in for DOTween's DOTweenAnimation component (an inspector-configured tween of its own object).
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// This stub's enum has only these six values; DOTween's own DOTweenAnimationType also has
    /// Rotate, Color and other kinds, which cannot be set here.
    /// </summary>
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        AnchorPos,
        Scale,
        Fade
    }

    /// <summary>
    /// Animates its own object from where it is when first played to the end value
    /// (endValueV3, or endValueFloat for Fade; relative to the start when isRelative).
    /// DOPlayForward runs toward the end and fires onComplete there; DOPlayBackwards runs back
    /// toward the start and fires onRewind there. The tween is kept, so it can be replayed.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.LocalMove;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public bool isRelative;
        public Vector3 endValueV3;
        public float endValueFloat;
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();

        // The tween is kept outside the object, so a copy made by Instantiate has none.
        static readonly ConditionalWeakTable<DOTweenAnimation, Tween> tweens = new ConditionalWeakTable<DOTweenAnimation, Tween>();

        /// <summary>
        /// DOTween's component, with autoGenerate and autoPlay, builds and starts its tween at
        /// Start; this stub has neither, so nothing moves until DOPlayForward. Its tween is also
        /// always kept (autoKill false), where DOTween's component kills it at the end by default.
        /// </summary>
        public void DOPlayForward()
        {
            Tween current = Current(true);
            if (current != null)
            {
                current.PlayForward();
            }
        }

        public void DOPlayBackwards()
        {
            Tween current = Current(false);
            if (current != null)
            {
                current.PlayBackwards();
            }
        }

        Tween Current(bool create)
        {
            if (tweens.TryGetValue(this, out Tween tween) && !tween.IsActive())
            {
                tweens.Remove(this);
                tween = null;
            }
            if (tween == null && create)
            {
                tween = CreateTween();
                if (tween != null)
                {
                    tweens.Add(this, tween);
                    tween.ease = easeType;
                    tween.delay = delay;
                    tween.autoKill = false;
                    tween.onComplete = () => onComplete.Invoke();
                    tween.onRewind = () => onRewind.Invoke();
                }
            }
            return tween;
        }

        Tween CreateTween()
        {
            Transform t = transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    return Vector3Tween(() => t.position, v => t.position = v);
                case DOTweenAnimationType.LocalMove:
                    return Vector3Tween(() => t.localPosition, v => t.localPosition = v);
                case DOTweenAnimationType.AnchorPos:
                    var rect = GetComponent<RectTransform>();
                    if (rect == null)
                    {
                        return null;
                    }
                    return Vector3Tween(() => new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y, 0f),
                        v => rect.anchoredPosition = new Vector2(v.x, v.y));
                case DOTweenAnimationType.Scale:
                    return Vector3Tween(() => t.localScale, v => t.localScale = v);
                case DOTweenAnimationType.Fade:
                    return FadeTween();
                default:
                    return null;
            }
        }

        Tween Vector3Tween(System.Func<Vector3> getter, System.Action<Vector3> setter)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValueV3;
            return new Tweener(this, duration, () =>
            {
                start = getter();
                end = isRelative ? start + endValueV3 : endValueV3;
            }, p => setter(start + (end - start) * p));
        }

        Tween FadeTween()
        {
            var group = GetComponent<CanvasGroup>();
            var graphic = GetComponent<Graphic>();
            if (group == null && graphic == null)
            {
                return null;
            }
            float start = 0f;
            float end = endValueFloat;
            return new Tweener(this, duration, () =>
            {
                start = group != null ? group.alpha : graphic.color.a;
                end = isRelative ? start + endValueFloat : endValueFloat;
            }, p =>
            {
                float alpha = ShortcutExtensions.Lerp(start, end, p);
                if (group != null)
                {
                    group.alpha = alpha;
                }
                else
                {
                    Color color = graphic.color;
                    color.a = alpha;
                    graphic.color = color;
                }
            });
        }
    }
}
