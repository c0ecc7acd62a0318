/*
 * Lazily creates one T per closed generic type on the first Instance access, and runs Init once
 * right after construction, before the instance is returned.
 */
namespace ElraVex
{
    internal class TA_Singleton<T>
        where T : TA_Singleton<T>, new()
    {

        protected static T s_instance = null;

        public static T Instance
        {
            get
            {
                if (TA_Singleton<T>.s_instance == null)
                {
                    TA_Singleton<T>.s_instance = new T();
                    TA_Singleton<T>.s_instance.Init();

                }

                return TA_Singleton<T>.s_instance;
            }
        }

        protected virtual void Init()
        {

        }
    }
}
