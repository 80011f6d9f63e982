// Stand-in for Decalicious (ThreeEyedGames.Decal): a decal component whose Fade the game sets; nothing is drawn.
namespace ThreeEyedGames
{
    public class Decal : UnityEngine.MonoBehaviour
    {
        public float Fade;
    }
}
