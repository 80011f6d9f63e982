/*
 * Scene singleton for visual effects. Each frame it applies a pixelation level from 0 to 10 to the
 * PixelBoy scripts on the main and weapon cameras. The period key steps the level up and the comma
 * key steps it down, wrapping at both ends. Static helpers spawn pooled tracers, impact effects,
 * bullet holes and blood splatters by pool key.
 */
using QUARILOR.Pooling;
using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    public class VFXController : Singleton<VFXController>
    {
        [Range(0, 10)]
        [SerializeField] private int m_Pixelation;
        private int m_PixelationLast;

        List<PixelBoy> m_PixelBoyScripts = new List<PixelBoy>();

        void Awake()
        {
            // Requires FPSCameraController's instance and both of its cameras, each carrying a
            // PixelBoy, when Awake runs.
            PixelBoy camPB = FPSCameraController.Instance.Camera.GetComponent<PixelBoy>();
            PixelBoy weaponCamPB = FPSCameraController.Instance.WeaponCamera.GetComponent<PixelBoy>();
            m_PixelBoyScripts.Add(camPB);
            m_PixelBoyScripts.Add(weaponCamPB);
        }

        void Start()
        {
        }

        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Period))
            {
                // Wraps 10 back to 0; comma below wraps 0 to 10.
                m_Pixelation = m_Pixelation < 10 ? m_Pixelation + 1 : 0;
            }
            if(Input.GetKeyDown(KeyCode.Comma))
            {
                m_Pixelation = m_Pixelation > 0 ? m_Pixelation - 1 : 10;
            }

            // The level is pushed to both cameras every frame, whether or not it changed.
            foreach(var pb in m_PixelBoyScripts)
            {
                pb.SetPixelation(m_Pixelation);
            }
        }

        #region Tracers

        public static void ShowTracer(Vector3 position, Vector3 direction, Vector3 targetPosition, float speed = 100f)
        {
            // Activate is called only when the pool returns a tracer.
            if(PoolManager.GetObject<TracerBullet>("tracer_bullet", position, Quaternion.LookRotation(direction), out var tracerBullet))
            {
                tracerBullet.Activate(position, direction, targetPosition, speed);
            }
        }

        #endregion

        #region Impact FX

        public static void ShowImpactFX(SurfaceType surfaceType, Vector3 position, Quaternion rotation)
        {
            // The key comes from the enum name in lower case, e.g. SurfaceType.Flesh gives
            // "impact_flesh".
            string prefabPoolKey = $"impact_{surfaceType}".ToLower();
            PoolManager.GetObject<GameObject>(prefabPoolKey, position, rotation, out GameObject obj);
        }

        public static void ShowBullethole(SurfaceType surfaceType, Vector3 position, Quaternion rotation, Transform parent)
        {
            string prefabPoolKey = $"bullet_hole";
            // Flesh gets a wound decal; every other surface shares the bullet hole.
            if(surfaceType == SurfaceType.Flesh)
            {
                prefabPoolKey = $"bullet_wound";
            }
            PoolManager.GetObject<GameObject>(prefabPoolKey, position, rotation, parent);            
        }

        #endregion

        #region Splatter

        public static void DrawSplatterDecal(SurfaceType surfaceType, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // A random roll of 0 to 360 degrees around the local Z axis keeps repeated splatters
            // from looking identical.
            rotation *= Quaternion.Euler(new Vector3(0,0,Random.Range(0, 360.0f)));
            PoolManager.GetObject<GameObject>("blood_splatter", position, rotation, parent);
        }

        #endregion
    }
}
