using System;
using System.Reflection;
using EvraNor.VMAction;

namespace EvraNor
{
    public static class VMUtil
    {
        /// <summary>
        /// Visits fields carrying FieldAttribute, base-class fields first; a null callback does
        /// nothing.
        /// </summary>
        public static void ForeachFields(this AbstractAction action, Action<FieldInfo,FieldAttribute> callback)
        {
            if (callback == null)
                return;

            ForeachFields(action.GetType(), callback);
        }

        public static T GetField<T>(this AbstractAction action)
        {
            // Exact type match only; with several matches the last visited wins, and default(T) is
            // returned when none match.
            T ret = default(T);
            action.ForeachFields((info, attribute) =>
            {
                if (info.FieldType == typeof (T))
                {
                    ret = (T) info.GetValue(action);
                }
            });
            return ret;
        }

        /// <summary>
        /// Sets the field of the index-th field editor (fields are given editors in ForeachFields
        /// order): a value block's text parsed as its field editor does, or a condition result.
        /// Text that does not parse leaves the field as it is.
        /// </summary>
        public static void SetInputField(this AbstractAction action, int index, object value)
        {
            int i = 0;
            action.ForeachFields((info, attribute) =>
            {
                if (i++ != index)
                    return;
                float f;
                int n;
                if (!(value is string))
                    info.SetValue(action, value);
                else if (info.FieldType == typeof(string))
                    info.SetValue(action, value);
                else if (info.FieldType == typeof(float) && float.TryParse((string)value, out f))
                    info.SetValue(action, f);
                else if (info.FieldType == typeof(int) && int.TryParse((string)value, out n))
                    info.SetValue(action, n);
            });
        }

        private static void ForeachFields(Type type,Action<FieldInfo,FieldAttribute> callback)
        {
            // Fields declared on AbstractAction and its bases are never visited; each class gives
            // only its own fields, so an inherited one is visited once.
            if (type == null || type == typeof (AbstractAction))
                return;
            
            ForeachFields(type.BaseType, callback);

            var list =
                type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (var field in list)
            {
                var atts = field.GetCustomAttributes(typeof (FieldAttribute), true);
                if (atts != null && atts.Length > 0)
                {
                    callback(field, atts[0] as FieldAttribute);
                }
            }
        }
    }
}
