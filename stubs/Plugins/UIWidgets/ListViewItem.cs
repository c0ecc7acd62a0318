// Stand-in for UIWidgets' ListViewItem (one row or tile of a list view; a click selects it).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UIWidgets
{
    public class ListViewItem : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        // Set by the list view that made this item from its DefaultItem.
        internal ListViewBase owner;
        internal int index = -1;

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
            if (owner != null && index >= 0)
            {
                owner.Select(index);
            }
        }
    }
}
