// Stand-in for Final IK (RootMotion.FinalIK.CCDIK): the type only, the game just holds a reference to it.
namespace RootMotion.FinalIK
{
    public class CCDIK : UnityEngine.MonoBehaviour
    {
    }
}
