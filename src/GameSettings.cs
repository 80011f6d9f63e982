/*
 * Singleton holding debug-recoil and crosshair-scale settings. When T is pressed, its Update
 * switches every texture loaded from the Resources "Textures" path between point and bilinear
 * filtering, each texture flipping from its own current mode.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings>
{
    [Header("Debug")]
    public bool m_VisualRecoilWithFOV = true;
    public bool m_VisualRecoilWithCameraPosition = true;


    [Header("UI - Crosshair")]
    [Range(0.5f, 2)]
    public float m_CrosshairScale = 1;
    float m_CrosshairScaleLast = 1;



    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            print("changing filter modes");
            Texture[] textures = Resources.LoadAll<Texture>("Textures");

            print("textures found " + textures.Length);

            foreach (Texture texture in textures)
            {
                print("tex : " + texture.name);
                texture.filterMode = texture.filterMode == FilterMode.Point ? FilterMode.Bilinear : FilterMode.Point;
            }
        }
    }
}
