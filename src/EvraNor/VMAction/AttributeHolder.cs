/*
 * Attributes that annotate action classes and their fields with settings for display and editing:
 * titles, names with prefix and suffix, numeric limits, switch and refresh links, read-only flags
 * and list pickers. Most of them only store their constructor arguments. ListAttribute resolves
 * three or four method names on a given type when it is constructed, then invokes them on an
 * instance through its helper methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

 namespace EvraNor.VMAction
{
    // 可选的配置属性, 默认会自动推断
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public class ActionConfigAttribute : System.Attribute
    {
        public bool ShowTitle = true;      // 默认编辑器显示标题栏
        public string TitleAfter = string.Empty; // 显式定义标题栏, ""为取类名, 或是Action结尾去掉Action为显示内容, 尾附TitleAfter
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class FieldAttribute : System.Attribute
    {
        /// <summary>
        /// A one-name attribute such as Field("Speed") gives NickName and Prefix "Speed" and an
        /// empty Suffix.
        /// </summary>
        public FieldAttribute(string nickName) : this(nickName, nickName, string.Empty)
        {

        }

        public FieldAttribute(string nickName, string prefix = null, string postFix = "")
        {
            this.NickName = nickName;
            // Only null falls back to the nickname; an empty prefix stays empty.
            this.Prefix = prefix ?? nickName;
            this.Suffix = postFix;
        }

        public string NickName { get; private set; }

        public string Prefix { get; private set; }

        public string Suffix { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class LimitAttribute : System.Attribute
    {
        public LimitAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// For example, Limit(5) gives min 0 and max 5.
        /// </summary>
        public LimitAttribute(int length) : this(0, length)
        {

        }

        public LimitAttribute(string type)
        {
            // This form leaves min and max at 0 and sets only type.
            this.type = type;
        }

        public float max { get; private set; }

        public float min { get; private set; }

        public string type;
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class NoZeroAttribute : System.Attribute
    {
        public NoZeroAttribute()
        {

        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class SwitchByAttribute : System.Attribute
    {
        public SwitchByAttribute(string switchBy, bool switchByTrue)
        {
            this.SwitchBy = switchBy;
            this.SwitchByTrue = switchByTrue;
        }

        public string SwitchBy { get; private set; }

        public bool SwitchByTrue { get; private set; }
    }


    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class RefreshByAttribute : System.Attribute
    {
        public RefreshByAttribute(string refreshBy)
        {
            this.RefreshBy = refreshBy;
        }

        public string RefreshBy { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class MessageAttribute : System.Attribute
    {
        public MessageAttribute(bool readOnly)
        {
            this.ReadOnly = readOnly;
        }

        public bool ReadOnly { get; private set; }

    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class VariableAttribute : System.Attribute
    {
        public VariableAttribute(bool readOnly)
        {
            this.ReadOnly = readOnly;
        }

        public bool ReadOnly { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
    public class ListAttribute : System.Attribute
    {
        /// <summary>
        /// GetMethod with a name alone finds public methods only, returns null when none matches,
        /// and throws AmbiguousMatchException for overloaded names; these lookups run whenever an
        /// attribute instance is created.
        /// </summary>
        public ListAttribute(Type classType, string getNameKeyListAction, string getCurrentIndexAction, string setIndexAction, string localizeAction = "")
        {
            this.getCurrentIndexAction = classType.GetMethod(getCurrentIndexAction);
            this.getNameKeyListAction = classType.GetMethod(getNameKeyListAction);
            this.setIndexAction = classType.GetMethod(setIndexAction);

            // Null or empty leaves LocalizeAction null, so LocalizeAction must be checked before
            // calling Localize, which invokes it directly.
            if (string.IsNullOrEmpty(localizeAction))
                LocalizeAction = null;
            else
                LocalizeAction = classType.GetMethod(localizeAction);

        }

        public MethodInfo LocalizeAction { get; private set; }

        public List<string> GetNameKeyList(object obj)
        {
            // The as cast yields null if the method returns anything other than a List<string>.
            return getNameKeyListAction.Invoke(obj, null) as List<string>;
        }

        public int GetCurrentIndex(object obj)
        {
            // Unboxing requires the method to return exactly int, otherwise it throws
            // InvalidCastException.
            return (int)(getCurrentIndexAction.Invoke(obj, null));
        }

        public void SetIndex(object obj, int index)
        {
            // The index is passed boxed as the only argument, so the target method takes one
            // int-compatible parameter.
            setIndexAction.Invoke(obj, new object[]{index});
        }

        public string Localize(object obj, string key)
        {
            // obj may be null when the resolved method is static.
            return (string)LocalizeAction.Invoke(obj, new object[] {key});
        }

        private MethodInfo getNameKeyListAction;
        private MethodInfo getCurrentIndexAction;
        private MethodInfo setIndexAction;
    }
}
