/*
 * Marks the component types that TA_SceneNode captures; derived classes inherit the mark.
 */
namespace ElraVex
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class TA_ForceSerializeAttribute : System.Attribute
    {
        public TA_ForceSerializeAttribute()
        { }
    }
}
