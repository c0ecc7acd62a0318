// Stand-in for UIWidgets' ListView of strings (the list inside a Combobox) and its item component.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    /// <summary>One string row: its Text shows the string, localized through the list's onLocalize.</summary>
    public class ListViewStringComponent : ListViewItem
    {
        public Text Text;

        internal void SetText(string value)
        {
            if (Text == null)
            {
                var child = new GameObject("Text", typeof(RectTransform));
                child.transform.SetParent(transform, false);
                Text = child.AddComponent<Text>();
            }
            Text.text = value;
        }
    }

    /// <summary>
    /// A list of strings. Items gives and takes a copy of the strings; onLocalize turns a string
    /// into the shown text; Add and Remove change the list and report through onAdd and onRemoved.
    /// </summary>
    public class ListView : ListViewCustom<ListViewStringComponent, string>
    {
        public Func<string, string> onLocalize;
        public Action<string> onAdd;
        public Action<int> onRemoved;

        // Set by the Combobox that owns this list.
        internal Combobox combobox;

        public List<string> Items
        {
            get { return new List<string>(DataSource); }
            set { DataSource = new ObservableList<string>(value ?? new List<string>()); }
        }

        /// <summary>Shown text of a string.</summary>
        internal string Localize(string item)
        {
            return onLocalize != null ? onLocalize(item) : item;
        }

        /// <summary>Adds a string and returns its index.</summary>
        public int Add(string item)
        {
            DataSource.Add(item);
            onAdd?.Invoke(item);
            return DataSource.Count - 1;
        }

        /// <summary>Removes the string at index.</summary>
        public void Remove(int index)
        {
            if (index < 0 || index >= DataSource.Count)
            {
                return;
            }
            if (SelectedIndex == index)
            {
                Select(-1);
            }
            else if (SelectedIndex > index)
            {
                MoveSelection(SelectedIndex - 1);
            }
            DataSource.RemoveAt(index);
            onRemoved?.Invoke(index);
        }

        protected override void SetData(ListViewStringComponent component, string item)
        {
            component.SetText(Localize(item));
        }

        internal override void SelectionChanged(int index)
        {
            if (combobox != null)
            {
                combobox.ItemSelected(index);
            }
        }
    }
}
