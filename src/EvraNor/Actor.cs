/*
 * Base MonoBehaviour for script-running objects in the VM. A subclass supplies CacheState and
 * RestoreState. AddToVM registers the object with VM.instance. Destruction unregisters it with
 * false, and OnCloneDestroy unregisters it with true.
 */
using UnityEngine;
using EvraNor.Exception;

namespace EvraNor
{    
    /// <summary>
    /// Actor是全局编码环境的基础功能实现对象，这个对象可以处理脚本的运行，送取消息机制等
    /// 可视化编程环境里包含了若干Actor对象，每个Actor对象独立运行各自拥有的脚本
    /// </summary>
    public abstract class Actor : MonoBehaviour
    {
        public long uid;

        public abstract void CacheState();

        public abstract void RestoreState();

        protected virtual void Awake()
        {

        }

        public void AddToVM()
        {
            VM.instance.AddActor(this);
        }

        protected virtual void OnDestroy()
        {
            VM.instance.RemoveActor(this, false);
        }

        protected virtual void OnCloneDestroy()
        {
            VM.instance.RemoveActor(this, true);
        }
    }
}
