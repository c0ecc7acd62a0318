// Stand-in for UIWidgets' Combobox (an input field with a drop-down ListView of strings).
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    [Serializable]
    public class ListViewEvent : UnityEvent<int, string>
    {
    }

    /// <summary>
    /// ToggleButton opens and closes the list; choosing an item puts its text in the input, raises
    /// OnSelect(index, item) and closes the list. When Editable, ending an edit with a new text adds
    /// it to the list (ListView.onAdd) and selects it.
    /// </summary>
    [RequireComponent(typeof(InputField))]
    public class Combobox : MonoBehaviour
    {
        [SerializeField]
        ListView listView;
        [SerializeField]
        Button toggleButton;
        [SerializeField]
        bool editable = true;
        public InputField input;
        public ListViewEvent OnSelect = new ListViewEvent();

        static readonly ConditionalWeakTable<Combobox, object> initialized = new ConditionalWeakTable<Combobox, object>();

        public ListView ListView
        {
            get
            {
                Init();
                return listView;
            }
        }

        public Button ToggleButton
        {
            get
            {
                Init();
                return toggleButton;
            }
        }

        public bool Editable
        {
            get { return editable; }
            set { editable = value; }
        }

        /// <summary>Deselects the item and empties the input; the list keeps its items.</summary>
        public void Clear()
        {
            Init();
            listView.Select(-1);
            if (input != null)
            {
                input.text = string.Empty;
            }
        }

        void Awake()
        {
            Init();
        }

        void Init()
        {
            if (initialized.TryGetValue(this, out _))
            {
                return;
            }
            initialized.Add(this, this);
            if (input == null)
            {
                input = GetComponent<InputField>();
            }
            if (listView == null)
            {
                var child = new GameObject("ListView", typeof(RectTransform));
                child.transform.SetParent(transform, false);
                listView = child.AddComponent<ListView>();
            }
            listView.combobox = this;
            listView.gameObject.SetActive(false);
            if (toggleButton != null)
            {
                toggleButton.onClick.AddListener(ToggleList);
            }
            if (input != null)
            {
                input.onEndEdit.AddListener(InputEnded);
            }
        }

        void ToggleList()
        {
            listView.gameObject.SetActive(!listView.gameObject.activeSelf);
        }

        internal void ItemSelected(int index)
        {
            string item = listView.DataSource[index];
            if (input != null)
            {
                input.text = listView.Localize(item);
            }
            OnSelect.Invoke(index, item);
            listView.gameObject.SetActive(false);
        }

        void InputEnded(string text)
        {
            var items = listView.DataSource;
            int index = items.IndexOf(text);
            if (index < 0)
            {
                for (int i = 0; i < items.Count && index < 0; i++)
                {
                    if (listView.Localize(items[i]) == text)
                    {
                        index = i;
                    }
                }
            }
            if (index >= 0)
            {
                listView.Select(index);
            }
            else if (editable && !string.IsNullOrEmpty(text))
            {
                listView.Select(listView.Add(text));
            }
            else if (input != null)
            {
                // Not editable (or empty): show the selected item again.
                int selected = listView.SelectedIndex;
                input.text = selected >= 0 ? listView.Localize(items[selected]) : string.Empty;
            }
        }
    }
}
