// Stand-in for Colorful FX (Colorful.Blend): an image effect whose blend Amount the game sets; nothing is drawn.
namespace Colorful
{
    public class Blend : UnityEngine.MonoBehaviour
    {
        public float Amount;
    }
}
