using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Base of the type assets; the type is the asset's name.
    /// </summary>
    public class SOType : ScriptableObject
    {
        public string TypeStr { get { return name; } }
    }
}
