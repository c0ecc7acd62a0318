/*
 * Combobox editor for an int field that holds an index into the VM's shared message list. Adding
 * or removing messages in the combobox updates VM.instance. Every editor re-reads through Init
 * when the VM raises onMessageUpdated.
 */
namespace EvraNor.VMEditor
{
    public class MessageEditor : FieldEditor
    {
        public global::UIWidgets.Combobox box;

        private void Awake()
        {
            box.OnSelect.AddListener(OnSelect);
            box.ListView.onAdd = OnAdd;
            box.ListView.onRemoved = OnRemoved;
            VM.instance.onMessageUpdated += Init;
        }

        protected void OnSelect(int index, string str)
        {
            fieldInfo.SetValue(obj, index);
        }

        private void OnRemoved(int index)
        {
            VM.instance.RemoveMessage(index);
        }

        private void OnAdd(string str)
        {
            // The whole list is replaced by the combobox's items after an addition.
            VM.instance.messageList = box.ListView.Items;
        }

        private void OnDestroy()
        {
            box.OnSelect.RemoveListener(OnSelect);
            box.ListView.onRemoved = null;
            VM.instance.onMessageUpdated -= Init;
        }

        protected override void ReadField()
        {
            var messageAttr = param as VMAction.MessageAttribute;

            if (messageAttr != null)
            {
                box.Editable = !messageAttr.ReadOnly;
            }

            box.ListView.Items = VM.instance.messageList;

            int index = (int)fieldInfo.GetValue(obj);
            int length = VM.instance.messageList.Count;

            // An index outside the current list is reset to -1, both in the field and in the
            // selection.
            if (index < 0 || index >= length)
            {
                index = -1;
                fieldInfo.SetValue(obj, -1);
            }

            box.ListView.Select(index);
        }
    }
}
