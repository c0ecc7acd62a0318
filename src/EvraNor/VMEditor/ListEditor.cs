/*
 * Combobox editor whose items, current selection and selection handling all come from the
 * ListAttribute passed as param. Each of these is called with the edited object.
 */
using UnityEngine.UI;
using UnityEngine.Events;

namespace EvraNor.VMEditor
{
    public class ListEditor : FieldEditor
    {
        public global::UIWidgets.Combobox box;

        private VMAction.ListAttribute listAttribute;

        private void Awake()
        {
            box.OnSelect.AddListener(OnSelect);
        }

        protected void OnSelect(int index, string str)
        {
            // Passes the raw combobox index; mapping it to a value is left to the attribute.
            listAttribute.SetIndex(obj, index);
        }

        private void OnDestroy()
        {
            box.OnSelect.RemoveListener(OnSelect);
        }

        private string OnLocalize(string str)
        {
            // When the attribute has no localize action of its own, names go through the shared
            // onLocalization callback.
            if (listAttribute.LocalizeAction == null)
            {
                return onLocalization(str);
            }

            return listAttribute.Localize(obj, str);
        }

        protected override void ReadField()
        {
            listAttribute = param as VMAction.ListAttribute;

            // With no ListAttribute in param, the combobox is left unfilled.
            if (listAttribute == null)
            {
                return;
            }

            box.ListView.onLocalize = OnLocalize;
            box.ListView.Items = listAttribute.GetNameKeyList(obj);
            box.ListView.Select(listAttribute.GetCurrentIndex(obj));
        }
    }
}
