using UnityEngine.SceneManagement;

namespace FPS
{
    /// <summary>
    /// Loads scenes by name for the menu buttons: the main scene, or the current one again.
    /// </summary>
    public class FPSSceneManager : Singleton<FPSSceneManager>
    {
        public const string MAIN_SCENE_NAME = "Main";

        public void LoadMain()
        {
            SceneManager.LoadScene(MAIN_SCENE_NAME);
        }

        public void Reload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
