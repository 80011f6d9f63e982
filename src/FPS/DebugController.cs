/*
 * Scene singleton for debug features, with no members of its own.
 */
namespace FPS
{
    public class DebugController : Singleton<DebugController>
    {
    }
}
