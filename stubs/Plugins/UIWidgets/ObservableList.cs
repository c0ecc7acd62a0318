// Stand-in for UIWidgets' ObservableList<T> (a list that reports its changes) and ToObservableList().
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace UIWidgets
{
    /// <summary>
    /// A list that raises OnChange after every change; with observeItems it also raises it when an
    /// item that implements INotifyPropertyChanged reports a change.
    /// </summary>
    public class ObservableList<T> : IList<T>
    {
        readonly List<T> items;
        readonly bool observeItems;

        public event Action OnChange;

        public ObservableList(bool observeItems = true)
        {
            this.observeItems = observeItems;
            items = new List<T>();
        }

        public ObservableList(IEnumerable<T> source, bool observeItems = true)
        {
            this.observeItems = observeItems;
            items = new List<T>(source);
            foreach (var item in items)
            {
                Observe(item);
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                Unobserve(items[index]);
                items[index] = value;
                Observe(value);
                Changed();
            }
        }

        public void Add(T item)
        {
            items.Add(item);
            Observe(item);
            Changed();
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            Observe(item);
            Changed();
        }

        public bool Remove(T item)
        {
            int index = items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            Unobserve(items[index]);
            items.RemoveAt(index);
            Changed();
        }

        public void Clear()
        {
            foreach (var item in items)
            {
                Unobserve(item);
            }
            items.Clear();
            Changed();
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        void Changed()
        {
            OnChange?.Invoke();
        }

        void ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed();
        }

        void Observe(T item)
        {
            if (observeItems && item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += ItemChanged;
            }
        }

        void Unobserve(T item)
        {
            if (observeItems && item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= ItemChanged;
            }
        }
    }

    public static class ObservableListExtensions
    {
        public static ObservableList<T> ToObservableList<T>(this IEnumerable<T> source, bool observeItems = true)
        {
            return new ObservableList<T>(source, observeItems);
        }
    }
}
