// Stand-in for UIWidgets' Notify (a template-based message that hides itself after a delay) and NotifySequence.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public enum NotifySequence
    {
        None,
        First,
        Last
    }

    /// <summary>
    /// Placed on a template object. Template() makes an active copy beside the template (which is
    /// hidden); Show puts the message in its Text and, given a hide delay above zero, hides it after
    /// that many seconds of game time (real time when newUnscaledTime is true). Hide hides it; it
    /// can be shown again.
    /// </summary>
    public class Notify : MonoBehaviour
    {
        [SerializeField]
        Text text;

        Coroutine hiding;

        public Notify Template()
        {
            var copy = Instantiate(gameObject);
            copy.name = gameObject.name;
            copy.transform.SetParent(transform.parent, false);
            gameObject.SetActive(false);
            copy.SetActive(true);
            var notify = copy.GetComponent<Notify>();
            notify.hiding = null;
            return notify;
        }

        public void Show(string message = null, float? customHideDelay = null, Transform container = null,
            Func<Notify, IEnumerator> showAnimation = null, Func<Notify, IEnumerator> hideAnimation = null,
            bool? slideUpOnHide = null, NotifySequence sequenceType = NotifySequence.None, float sequenceDelay = 0.3f,
            bool clearSequence = false, bool? newUnscaledTime = null)
        {
            if (container != null)
            {
                transform.SetParent(container, false);
            }
            StopHiding();
            gameObject.SetActive(true);
            if (message != null)
            {
                if (text == null)
                {
                    var child = new GameObject("Text", typeof(RectTransform));
                    child.transform.SetParent(transform, false);
                    text = child.AddComponent<Text>();
                }
                text.text = message;
            }
            if (showAnimation != null)
            {
                StartCoroutine(showAnimation(this));
            }
            float delay = customHideDelay ?? 0f;
            if (delay > 0f)
            {
                hiding = StartCoroutine(HideLater(delay, newUnscaledTime == true, hideAnimation));
            }
        }

        public void Hide()
        {
            if (this == null)
            {
                return;
            }
            StopHiding();
            gameObject.SetActive(false);
        }

        IEnumerator HideLater(float delay, bool unscaledTime, Func<Notify, IEnumerator> hideAnimation)
        {
            if (unscaledTime)
            {
                yield return new WaitForSecondsRealtime(delay);
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }
            if (hideAnimation != null)
            {
                yield return StartCoroutine(hideAnimation(this));
            }
            hiding = null;
            Hide();
        }

        void StopHiding()
        {
            if (hiding != null)
            {
                StopCoroutine(hiding);
                hiding = null;
            }
        }
    }
}
