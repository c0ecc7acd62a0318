/*
 * Field editor for values that implement IDropField. Drag-and-drop calls are forwarded to that
 * object, and its Content is shown as the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace EvraNor.VMEditor
{
    public class DropFieldEditor : FieldEditor
    {
        public Text text;
        public Image image;
        public IDropField dropField;

        private void Awake()
        {

        }

        private void OnDestroy()
        {
            dropField = null;
        }

        public void OnDrop(object target)
        {
            dropField.OnDrop(target);
            // Re-reads the field so the label shows the Content after the drop.
            ReadField();
        }

        public void OnOver()
        {
            image.color = Color.grey;
        }

        public void OnOut()
        {
            image.color = Color.white;
        }

        public bool IsAccepted(object target)
        {
            return dropField != null && dropField.IsAccepted(target);
        }

        protected override void ReadField()
        {
            dropField = fieldInfo.GetValue(obj) as IDropField;
            // A field value that is not an IDropField leaves the label untouched and makes
            // IsAccepted return false.
            if (dropField == null) return;
            text.text = dropField.Content;
        }
    }
}
