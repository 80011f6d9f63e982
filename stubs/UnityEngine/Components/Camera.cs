// Stand-in for the Unity engine (UnityEngine.Camera, DepthTextureMode, GeometryUtility): nothing is rendered; a camera
// holds its settings, and its view frustum is computed from its transform for visibility tests.
using System;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_FarClipPlane = 1000f;

        private DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;

        /// <summary>The first enabled camera tagged "MainCamera" in the scene, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public DepthTextureMode depthTextureMode
        {
            get { return m_DepthTextureMode; }
            set { m_DepthTextureMode = value; }
        }
    }

    public static class GeometryUtility
    {
        // The stand-in has no screen: every camera views with this aspect and near plane.
        private const float k_Aspect = 16f / 9f;
        private const float k_NearClipPlane = 0.3f;

        /// <summary>
        /// The six planes of the camera's view frustum, in the engine's order (left, right, bottom, top, near, far),
        /// with normals pointing inwards: a point is inside when its distance to every plane is not negative.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 position = t.position;
            Vector3 forward = t.forward;
            Vector3 right = t.right;
            Vector3 up = t.up;

            float tanHalfVertical = (float)Math.Tan(camera.fieldOfView * 0.5f * Math.PI / 180.0);
            float tanHalfHorizontal = tanHalfVertical * k_Aspect;

            return new Plane[]
            {
                new Plane(right + forward * tanHalfHorizontal, position),
                new Plane(-right + forward * tanHalfHorizontal, position),
                new Plane(up + forward * tanHalfVertical, position),
                new Plane(-up + forward * tanHalfVertical, position),
                new Plane(forward, position + forward * k_NearClipPlane),
                new Plane(-forward, position + forward * camera.farClipPlane)
            };
        }
    }
}
