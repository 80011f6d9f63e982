using UnityEngine;

/// <summary>
/// Runs in edit mode and in the scene view too.
/// </summary>
[ImageEffectAllowedInSceneView]
[ExecuteInEditMode]
public class NightVisionImageEffect : MonoBehaviour
{
    Camera camera;
    public Material effectMaterial;

    void OnEnable()
    {
        camera = GetComponent<Camera>();
        // Adds a depth texture the material can sample to what the camera already asks for.
        camera.depthTextureMode |= DepthTextureMode.Depth;
    }

    /// <summary>
    /// Opaque attribute makes it run before transparent geometry is drawn.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        Graphics.Blit(src, dst, effectMaterial);
    }
}
