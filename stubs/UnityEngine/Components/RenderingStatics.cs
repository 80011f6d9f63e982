// Stand-in for the Unity engine (UnityEngine.Graphics, Gizmos, DynamicGI, Cursor, CursorLockMode): nothing is drawn or
// lit, so these do nothing; the cursor only holds its state.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class DynamicGI
    {
        public static void SetEmissive(Renderer renderer, Color color)
        {
        }

        public static void UpdateEnvironment()
        {
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    public static class Cursor
    {
        private static CursorLockMode s_LockState = CursorLockMode.None;
        private static bool s_Visible = true;

        public static CursorLockMode lockState
        {
            get { return s_LockState; }
            set { s_LockState = value; }
        }

        public static bool visible
        {
            get { return s_Visible; }
            set { s_Visible = value; }
        }
    }
}
