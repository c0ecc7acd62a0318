/*
 * Abstract base for widgets that each edit one reflected field of an action object. SetField
 * stores the target object, its FieldInfo and attribute, fills the name, prefix and suffix labels,
 * and caches the SwitchBy, RefreshBy, Limit and NoZero attributes. Init then calls the subclass's
 * ReadField, which needs those values, so SetField must come first. Subclasses write edits back
 * through fieldInfo.SetValue(obj, ...).
 */
using System.Reflection;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace EvraNor.VMEditor
{
    public abstract class FieldEditor : MonoBehaviour
    {
        public Text nameText;

        public Text prefixText;
        public Text suffixText;

        [NonSerialized]
        public object obj;

        [NonSerialized]
        public FieldInfo fieldInfo;

        [NonSerialized]
        public VMAction.FieldAttribute attr;

        [NonSerialized]
        public VMAction.SwitchByAttribute switchByAttr;

        [NonSerialized]
        public VMAction.RefreshByAttribute refreshByAttr;
        
        [NonSerialized]
        public VMAction.LimitAttribute limitAttr;

        [NonSerialized]
        public VMAction.NoZeroAttribute noZeroAttr;

        [NonSerialized]
        public object param;

        /// <summary>
        /// Must be set before SetField for the labels to be localized; otherwise the prefixed key
        /// is shown.
        /// </summary>
        public Func<string, string> onLocalization;

        protected abstract void ReadField();

        private T GetAttribute<T>() where T : System.Attribute
        {
            // Only attributes declared directly on the field count (inherit is false), and only
            // the first match is returned.
            var attr = fieldInfo.GetCustomAttributes(typeof(T), false);

            if (attr != null && attr.Length > 0)
            {
                return attr[0] as T;
            }

            return null;
        }

        public void SetField(object obj, FieldInfo fieldInfo, VMAction.FieldAttribute attribute, object param = null)
        {
            this.obj = obj;
            this.fieldInfo = fieldInfo;

            if (nameText != null)
            {
                nameText.text = LocalizeField(attribute.NickName);
                // A label whose text ends up empty is hidden.
                nameText.gameObject.SetActive(!string.IsNullOrEmpty(nameText.text));
            }

            if (prefixText != null)
            {
                prefixText.text = LocalizeField(attribute.Prefix);
                prefixText.gameObject.SetActive(!string.IsNullOrEmpty(prefixText.text));
            }

            if (suffixText != null)
            {
                suffixText.text = LocalizeField(attribute.Suffix);
                suffixText.gameObject.SetActive(!string.IsNullOrEmpty(suffixText.text));
            }

            attr = attribute;

            switchByAttr = GetAttribute<VMAction.SwitchByAttribute>();
            refreshByAttr = GetAttribute<VMAction.RefreshByAttribute>();
            limitAttr = GetAttribute<VMAction.LimitAttribute>();
            noZeroAttr = GetAttribute<VMAction.NoZeroAttribute>();

            this.param = param;
        }

        private string LocalizeField(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return string.Empty;
            }

            // Example: NickName "Speed" becomes the key "Field_Speed" before localization.
            fieldName = "Field_" + fieldName;

            if (onLocalization != null)
            {
                return onLocalization(fieldName);
            }

            return fieldName;
        }

        public void Init()
        {
            ReadField();
        }

        protected static T AddValidator<T>(InputField field) where T : InputFieldValidator
        {
            var validator = field.GetComponent<InputFieldValidator>();

            if (validator != null)
            {
                if (validator is T)
                {
                    return validator as T;
                }
                else
                {
                    // InputFieldValidator allows only one per object, so a validator of another
                    // type is removed at once before T is added.
                    DestroyImmediate(validator);
                }
            }

            return field.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// No-op hook. Subclasses override it to re-apply their control's current value to the
        /// field.
        /// </summary>
        public virtual void ValueChanged()
        {

        }
    }
}
