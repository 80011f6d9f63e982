// Stand-in for the PixelBoy image effect (global PixelBoy): keeps the pixelation it is given; nothing is drawn.
public class PixelBoy : UnityEngine.MonoBehaviour
{
    private int m_Pixelation;

    /// <summary>The last value passed to SetPixelation (0 = off).</summary>
    public int Pixelation
    {
        get { return m_Pixelation; }
    }

    public void SetPixelation(int pixelation)
    {
        m_Pixelation = pixelation;
    }
}
