// Stand-in for UIWidgets' list views: ListViewBase, ListViewCustom<TComponent, TItem> and TileView<TComponent, TItem>.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    [Serializable]
    public class ListViewBaseEvent : UnityEvent<int, ListViewItem>
    {
    }

    /// <summary>
    /// Single selection over the items of a list view. OnSelect and OnDeselect carry the index and
    /// the item component.
    /// </summary>
    public abstract class ListViewBase : MonoBehaviour
    {
        public Transform Container;
        public ScrollRect ScrollRect;
        public ListViewBaseEvent OnSelect = new ListViewBaseEvent();
        public ListViewBaseEvent OnDeselect = new ListViewBaseEvent();

        int selectedIndex = -1;
        // Runtime flag kept outside the object, so a copy made by Instantiate starts over.
        static readonly ConditionalWeakTable<ListViewBase, object> initialized = new ConditionalWeakTable<ListViewBase, object>();

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { Select(value); }
        }

        /// <summary>Selects the item at index (and deselects the previous one); -1 deselects.</summary>
        public void Select(int index)
        {
            Init();
            if (index != -1 && (index < 0 || index >= ItemsCount))
            {
                return;
            }
            if (selectedIndex != -1 && selectedIndex != index)
            {
                int old = selectedIndex;
                selectedIndex = -1;
                OnDeselect.Invoke(old, GetItemComponent(old));
            }
            if (index == -1)
            {
                return;
            }
            selectedIndex = index;
            OnSelect.Invoke(index, GetItemComponent(index));
            SelectionChanged(index);
        }

        /// <summary>Scrolls the ScrollRect so that the item at index is in view.</summary>
        public void ScrollTo(int index)
        {
            if (ScrollRect == null)
            {
                return;
            }
            int count = ItemsCount;
            float position = count > 1 ? 1f - Mathf.Clamp01((float)index / (count - 1)) : 1f;
            ScrollRect.verticalNormalizedPosition = position;
        }

        protected virtual void Awake()
        {
            Init();
        }

        public virtual void Start()
        {
            Init();
        }

        public virtual void OnEnable()
        {
        }

        /// <summary>Called after the ScrollRect moves and after the items are laid out again.</summary>
        protected virtual void OnScrollRectUpdate(Vector2 position)
        {
        }

        /// <summary>Hides the item template and listens to the ScrollRect; runs once.</summary>
        protected void Init()
        {
            if (initialized.TryGetValue(this, out _))
            {
                return;
            }
            initialized.Add(this, this);
            InitTemplate();
            if (ScrollRect != null)
            {
                ScrollRect.onValueChanged.AddListener(OnScrollRectUpdate);
            }
        }

        internal abstract int ItemsCount { get; }

        internal abstract ListViewItem GetItemComponent(int index);

        internal abstract void InitTemplate();

        internal virtual void SelectionChanged(int index)
        {
        }

        /// <summary>Moves the selection mark without events (after an earlier item was removed).</summary>
        internal void MoveSelection(int index)
        {
            selectedIndex = index;
        }

        internal void ClampSelection()
        {
            if (selectedIndex >= ItemsCount)
            {
                selectedIndex = -1;
            }
        }

        internal void ItemsLaidOut()
        {
            Vector2 position = Vector2.zero;
            if (ScrollRect != null)
            {
                position = new Vector2(0f, ScrollRect.verticalNormalizedPosition);
            }
            OnScrollRectUpdate(position);
        }
    }

    /// <summary>
    /// A list view of TItem values. Each item of DataSource is shown by a copy of DefaultItem
    /// placed under Container, active, filled through SetData; a click on a copy selects it.
    /// </summary>
    public class ListViewCustom<TComponent, TItem> : ListViewBase where TComponent : ListViewItem
    {
        public TComponent DefaultItem;

        /// <summary>Runtime state, kept outside the object so a copy made by Instantiate starts its own.</summary>
        class State
        {
            public ObservableList<TItem> Data;
            public readonly List<TComponent> Components = new List<TComponent>();
            public readonly List<TItem> Bound = new List<TItem>();
        }

        static readonly ConditionalWeakTable<ListViewCustom<TComponent, TItem>, State> states =
            new ConditionalWeakTable<ListViewCustom<TComponent, TItem>, State>();

        State S
        {
            get { return states.GetValue(this, _ => new State()); }
        }

        public ObservableList<TItem> DataSource
        {
            get
            {
                if (S.Data == null)
                {
                    S.Data = new ObservableList<TItem>();
                    S.Data.OnChange += DataChanged;
                }
                return S.Data;
            }
            set
            {
                if (S.Data != null)
                {
                    S.Data.OnChange -= DataChanged;
                }
                S.Data = value ?? new ObservableList<TItem>();
                S.Data.OnChange += DataChanged;
                UpdateView(true);
            }
        }

        public TItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < DataSource.Count ? DataSource[SelectedIndex] : default(TItem); }
        }

        /// <summary>Fills a component with an item; list views override it.</summary>
        protected virtual void SetData(TComponent component, TItem item)
        {
        }

        internal override int ItemsCount
        {
            get { return DataSource.Count; }
        }

        internal override ListViewItem GetItemComponent(int index)
        {
            return index >= 0 && index < S.Components.Count ? S.Components[index] : null;
        }

        internal override void InitTemplate()
        {
            if (DefaultItem != null)
            {
                DefaultItem.gameObject.SetActive(false);
            }
        }

        void DataChanged()
        {
            UpdateView(false);
        }

        void UpdateView(bool force)
        {
            Init();
            var data = DataSource;
            var components = S.Components;
            var bound = S.Bound;
            for (int i = 0; i < data.Count; i++)
            {
                bool fresh = false;
                if (i >= components.Count || components[i] == null)
                {
                    var component = CreateComponent(i);
                    if (i < components.Count)
                    {
                        components[i] = component;
                    }
                    else
                    {
                        components.Add(component);
                        bound.Add(default(TItem));
                    }
                    fresh = true;
                }
                var item = components[i];
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                    fresh = true;
                }
                if (force || fresh || !EqualityComparer<TItem>.Default.Equals(bound[i], data[i]))
                {
                    bound[i] = data[i];
                    SetData(item, data[i]);
                }
            }
            for (int i = data.Count; i < components.Count; i++)
            {
                if (components[i] != null)
                {
                    components[i].gameObject.SetActive(false);
                }
                bound[i] = default(TItem);
            }
            ClampSelection();
            ItemsLaidOut();
        }

        TComponent CreateComponent(int index)
        {
            if (DefaultItem == null)
            {
                // No template was given: a bare one, kept inactive like a template.
                var template = new GameObject("DefaultItem", typeof(RectTransform));
                template.SetActive(false);
                template.transform.SetParent(transform, false);
                DefaultItem = template.AddComponent<TComponent>();
            }
            Transform parent = Container != null ? Container : DefaultItem.transform.parent;
            if (parent == null)
            {
                parent = transform;
            }
            var copy = Instantiate(DefaultItem.gameObject);
            copy.name = DefaultItem.name + "_" + index;
            copy.transform.SetParent(parent, false);
            var component = copy.GetComponent<TComponent>();
            component.owner = this;
            component.index = index;
            copy.SetActive(true);
            return component;
        }
    }

    /// <summary>The same list laid out as tiles.</summary>
    public class TileView<TComponent, TItem> : ListViewCustom<TComponent, TItem> where TComponent : ListViewItem
    {
    }
}
