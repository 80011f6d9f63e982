using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Class to bridge a type that is unkown until runtime and the implementation of the TextManager.Get into a static class
/// </summary>
public class TextManagerBridge : MonoBehaviour
{
    // maps type of "T" to static text return method - just GetText (this maps to TextManager.Get)
    public static string GetKey<T>(T type)
    {
        return type.ToString();
    }
    public static string GetText<T>(T type)
    {
        // The lookup goes through TextManager.Get, so an unknown key comes back lowercased.
        return TextManager.Get(GetKey(type));
    }
}
