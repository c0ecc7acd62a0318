// Stand-in for UIWidgets' Dialog (a template-based popup with a title, a message and action buttons) and DialogActions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    /// <summary>The buttons of a dialog in order: button text and its action (true closes the dialog).</summary>
    public class DialogActions : IEnumerable<KeyValuePair<string, Func<bool>>>
    {
        readonly List<KeyValuePair<string, Func<bool>>> actions = new List<KeyValuePair<string, Func<bool>>>();

        public void Add(string key, Func<bool> action)
        {
            actions.Add(new KeyValuePair<string, Func<bool>>(key, action));
        }

        public IEnumerator<KeyValuePair<string, Func<bool>>> GetEnumerator()
        {
            return actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return actions.GetEnumerator();
        }
    }

    /// <summary>
    /// Placed on a template object. Template() makes an active copy beside the template (which is
    /// hidden); Show fills TitleText and ContentText and adds one Button per action, named after
    /// its text, whose click runs the action and hides the dialog when the action returns true.
    /// Hide hides the dialog; a copy made by Template() is then destroyed.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public Text TitleText;
        public Text ContentText;

        // Runtime state kept outside the object, so copies start without it.
        class State
        {
            public bool IsCopy;
            public readonly List<GameObject> Buttons = new List<GameObject>();
        }

        static readonly ConditionalWeakTable<Dialog, State> states = new ConditionalWeakTable<Dialog, State>();

        State S
        {
            get { return states.GetValue(this, _ => new State()); }
        }

        /// <summary>The default action: just closes the dialog.</summary>
        public static bool Close()
        {
            return true;
        }

        /// <summary>A new shown copy of this template.</summary>
        public Dialog Template()
        {
            var copy = Instantiate(gameObject);
            copy.name = gameObject.name;
            copy.transform.SetParent(transform.parent, false);
            gameObject.SetActive(false);
            var dialog = copy.GetComponent<Dialog>();
            dialog.S.IsCopy = true;
            copy.SetActive(true);
            return dialog;
        }

        public void Show(string title = null, string message = null, DialogActions buttons = null,
            string focusButton = null, Vector3? position = null, Sprite icon = null, bool modal = false,
            Sprite modalSprite = null, Color? modalColor = null, Canvas canvas = null)
        {
            if (canvas != null)
            {
                transform.SetParent(canvas.transform, false);
            }
            if (position.HasValue)
            {
                transform.localPosition = position.Value;
            }
            if (title != null)
            {
                EnsureText(ref TitleText, "Title").text = title;
            }
            if (message != null)
            {
                EnsureText(ref ContentText, "Content").text = message;
            }
            else
            {
                EnsureText(ref ContentText, "Content");
            }

            foreach (var old in S.Buttons)
            {
                if (old != null)
                {
                    Destroy(old);
                }
            }
            S.Buttons.Clear();
            if (buttons != null)
            {
                foreach (var action in buttons)
                {
                    S.Buttons.Add(CreateButton(action.Key, action.Value));
                }
            }
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (this == null)
            {
                return;
            }
            gameObject.SetActive(false);
            if (S.IsCopy)
            {
                Destroy(gameObject);
            }
        }

        GameObject CreateButton(string key, Func<bool> action)
        {
            var go = new GameObject(key, typeof(RectTransform));
            go.transform.SetParent(transform, false);
            var button = go.AddComponent<Button>();
            var label = new GameObject("Text", typeof(RectTransform));
            label.transform.SetParent(go.transform, false);
            label.AddComponent<Text>().text = key;
            button.onClick.AddListener(() =>
            {
                if (action == null || action())
                {
                    Hide();
                }
            });
            return go;
        }

        Text EnsureText(ref Text field, string name)
        {
            if (field == null)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(transform, false);
                field = go.AddComponent<Text>();
            }
            return field;
        }
    }
}
