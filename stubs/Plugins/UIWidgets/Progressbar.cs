// Stand-in for UIWidgets' Progressbar (a value out of Max, shown as a percentage, that can count up over time).
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    /// <summary>
    /// Value runs from 0 to Max and is shown in the Text as a percentage. Animate moves it one step
    /// every Speed seconds toward a target; setting Value or Stop ends the animation.
    /// </summary>
    public class Progressbar : MonoBehaviour
    {
        public int Max = 100;
        public float Speed = 0.1f;

        [SerializeField]
        Text text;

        int value;
        Coroutine running;

        public int Value
        {
            get { return value; }
            set
            {
                Stop();
                SetValue(value);
            }
        }

        public void Animate(int targetValue)
        {
            Stop();
            targetValue = Mathf.Clamp(targetValue, 0, Max);
            if (!gameObject.activeInHierarchy)
            {
                SetValue(targetValue);
                return;
            }
            running = StartCoroutine(Run(targetValue));
        }

        public void Stop()
        {
            if (running != null)
            {
                StopCoroutine(running);
                running = null;
            }
        }

        IEnumerator Run(int targetValue)
        {
            while (value != targetValue)
            {
                yield return new WaitForSeconds(Speed);
                SetValue(value + (targetValue > value ? 1 : -1));
            }
            running = null;
        }

        void SetValue(int newValue)
        {
            value = Mathf.Clamp(newValue, 0, Max);
            if (text == null)
            {
                var child = new GameObject("Text", typeof(RectTransform));
                child.transform.SetParent(transform, false);
                text = child.AddComponent<Text>();
            }
            text.text = (Max > 0 ? value * 100 / Max : 0) + "%";
        }
    }
}
