using UnityEngine;


/// <summary>
/// An attribute that allows you to use an enum as flags in the inspector.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}
