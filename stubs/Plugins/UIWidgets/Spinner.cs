// Stand-in for UIWidgets' Spinner (an InputField that holds a whole number between Min and Max).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    [Serializable]
    public class OnChangeEventInt : UnityEvent<int>
    {
    }

    /// <summary>
    /// Value is kept between Min and Max and shown as the field's text; a change raises
    /// onValueChangeInt. Text typed into the field becomes the new Value (a non-number is undone).
    /// </summary>
    public class Spinner : InputField
    {
        public int Min = -100;
        public int Max = 100;
        public OnChangeEventInt onValueChangeInt = new OnChangeEventInt();

        [SerializeField]
        int current;

        public int Value
        {
            get { return current; }
            set
            {
                int clamped = Mathf.Clamp(value, Min, Max);
                bool changed = clamped != current;
                current = clamped;
                string shown = clamped.ToString();
                if (text != shown)
                {
                    text = shown;
                }
                if (changed)
                {
                    onValueChangeInt.Invoke(clamped);
                }
            }
        }

        // Picks up text typed into the field.
        void Update()
        {
            string shown = current.ToString();
            if (text == shown || string.IsNullOrEmpty(text) || text == "-")
            {
                return;
            }
            int typed;
            if (int.TryParse(text, out typed))
            {
                Value = typed;
            }
            else
            {
                text = shown;
            }
        }
    }
}
