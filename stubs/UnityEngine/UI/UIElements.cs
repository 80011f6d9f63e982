// Stand-in for Unity UI Toolkit (UnityEngine.UIElements.Slider): the type only; nothing uses it.
namespace UnityEngine.UIElements
{
    public class Slider
    {
    }
}
