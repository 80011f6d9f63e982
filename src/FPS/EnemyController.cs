namespace FPS
{
    /// <summary>
    /// Scene controller for enemies, reached through FPSControllers.EnemyController.
    /// </summary>
    public class EnemyController : Singleton<EnemyController>
    {
    }
}
