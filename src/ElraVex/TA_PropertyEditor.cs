using System.Reflection;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Edits one field or property of a target object through a UI input. Init binds the target
    /// and shows its value; SetValue writes a new value; EndEdit(false) puts back the value the
    /// edit began with, EndEdit(true) keeps the new one.
    /// </summary>
    public abstract class TA_PropertyEditor<T> : MonoBehaviour
    {
        object m_target;
        MemberInfo m_member;
        T m_value;
        T m_valueAtEditStart;

        protected T Value
        {
            get { return m_value; }
        }

        public void Init(object target, MemberInfo member)
        {
            m_target = target;
            m_member = member;
            m_value = ReadMember();
            m_valueAtEditStart = m_value;
            SetInputField(m_value);
        }

        void Awake()
        {
            AwakeOverride();
        }

        void OnDestroy()
        {
            OnDestroyOverride();
        }

        protected virtual void AwakeOverride()
        {
        }

        protected virtual void OnDestroyOverride()
        {
        }

        /// <summary>
        /// Shows value in the editor's input without writing it to the target.
        /// </summary>
        protected abstract void SetInputField(T value);

        protected void SetValue(T value)
        {
            m_value = value;
            WriteMember(value);
        }

        protected void EndEdit(bool commit)
        {
            if (!commit)
            {
                m_value = m_valueAtEditStart;
                WriteMember(m_value);
                SetInputField(m_value);
            }
            m_valueAtEditStart = m_value;
        }

        T ReadMember()
        {
            if (m_target == null || m_member == null)
            {
                return default(T);
            }
            FieldInfo field = m_member as FieldInfo;
            object value = field != null ? field.GetValue(m_target) : ((PropertyInfo)m_member).GetValue(m_target, null);
            return value is T ? (T)value : default(T);
        }

        void WriteMember(T value)
        {
            if (m_target == null || m_member == null)
            {
                return;
            }
            FieldInfo field = m_member as FieldInfo;
            if (field != null)
            {
                field.SetValue(m_target, value);
            }
            else
            {
                ((PropertyInfo)m_member).SetValue(m_target, value, null);
            }
        }
    }
}
