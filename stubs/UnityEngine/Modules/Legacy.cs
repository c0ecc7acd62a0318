// Stand-in for UnityEngine's immediate-mode GUI and Android bridge (engine not available here): OnGUI is never called, there is no Java.
namespace UnityEngine
{
    public class GUISkin : Object
    {
    }

    public class GUIText : Behaviour
    {
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; }

        public static void Label(Rect position, string text)
        {
        }

        /// <summary>Never clicked here.</summary>
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        /// <summary>No Java runtime here: every static field reads as the default value.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
