/*
 * Holds one weapon's tunable settings as a ScriptableObject asset, each behind a read-only
 * property: damage, fire timing, magazine and reload, heat, ammo type, hitscan or projectile
 * delivery, spread, zoom, recoil ranges, audio clips and crosshair. Init stamps a data index and,
 * for projectile weapons, builds the projectile pool that GetProjectileInstance draws from, so
 * Init has to run before any projectile is requested. A few fields hold per-use state on the asset
 * itself.
 */
using System;
using QUARILOR.Pooling;
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "WeaponData", menuName = "FPS/Data/Weapons/WeaponData", order = 0)]
    public class WeaponData : ScriptableObject
    {
        /// <summary>
        /// Each Vector2 is a min and max chosen with a slider: positions lie within -1 to 1,
        /// rotations within -45 to 45, and the field of view multiplier within 1 to 1.5.
        /// </summary>
        [Serializable, Title("(Visual) Recoil")]
        public class VisualCameraRecoil
        {
            [Title("Position"), MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosX = default;
            [MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosY = default;
            [MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosZ = default;

            [Title("Rotation"), MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotX = default;
            [MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotY = default;
            [MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotZ = default;

            [Range(1, 1.5f)]
            [SerializeField] public float m_CamFovRecoilMultiplier = 1f;
        }

        /// <summary>
        /// Uses the same position and rotation ranges as the camera recoil, but has no field of
        /// view multiplier.
        /// </summary>
        [Serializable]
        public class VisualWeaponRecoil
        {
            [Title("Position"), MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosX = default;
            [MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosY = default;
            [MinMaxSlider(-1, 1, true)]
            public Vector2 m_PosZ = default;

            [Title("Rotation"), MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotX = default;
            [MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotY = default;
            [MinMaxSlider(-45, 45, true)]
            public Vector2 m_RotZ = default;
        }

        [Serializable]
        public class WeaponAudio
        {
            public AudioClip m_ClipSwitchWeaponMode = null;
            public AudioClip m_ClipShoot = null;
            public AudioClip m_ClipReload = null;
            public AudioClip m_ClipCock = null;
            public AudioClip m_ClipEmpty = null;
            public AudioClip m_ClipWarmup = null;
            public AudioClip m_ClipCooldown = null;
        }

        /// <summary>
        /// Overwritten by Init with the index it is given.
        /// </summary>
        [SerializeField]
        private int m_DataIndex;
        public int DataIndex { get => m_DataIndex; set => m_DataIndex = value; }


        [SerializeField]
        private bool m_OverrideInput = false;
        public bool OverrideInput => m_OverrideInput;


        [SerializeField]
        private DamageData m_DamageData = new DamageData();
        public DamageData DamageData => m_DamageData;

        [SerializeField]
        private ExplosionData m_ExplosionData;
        public ExplosionData ExplosionData => m_ExplosionData;

        [Title("General"), SerializeField]
        private int m_BulletsPerShot;
        public int BulletsPerShot => m_BulletsPerShot;

        [SerializeField]
        private float m_Firerate;
        public float Firerate => m_Firerate;

        /// <summary>
        /// Defaults to true for newly created assets.
        /// </summary>
        [SerializeField]
        private bool m_HasAutofire = true;
        public bool HasAutofire => m_HasAutofire;

        /// <summary>
        /// GUIColor only tints these two fields red in the inspector.
        /// </summary>
        [SerializeField, GUIColor(1, 0, 0, 1)]
        private int m_BurstCount;
        public int BurstCount => m_BurstCount;

        [SerializeField, GUIColor(1, 0, 0, 1)]
        private float m_BurstRate;
        public float BurstRate => m_BurstRate;

        [SerializeField]
        private float m_WarmupTime;
        public float WarmupTime => m_WarmupTime;

        [SerializeField]
        private float m_CooldownTime;
        public float CooldownTime => m_CooldownTime;

        /// <summary>
        /// Min clamps these values only in the inspector; values set from code are not limited.
        /// </summary>
        [SerializeField, Min(0)]
        private int m_MagazineSize;
        public int MagazineSize => m_MagazineSize;

        [SerializeField, Min(1)]
        private int m_AmmoConsumptionPerShot = 1;
        public int AmmoConsumptionPerShot => m_AmmoConsumptionPerShot;

        [SerializeField]
        private float m_ReloadTime;
        public float ReloadTime => m_ReloadTime;

        [SerializeField]
        private float m_CockTime;
        public float CockTime => m_CockTime;

        [SerializeField]
        private int m_AmmoPerReload;
        public int AmmoPerReload => m_AmmoPerReload;

        [SerializeField]
        private float m_HeatPerShot;
        public float HeatPerShot => m_HeatPerShot;

        [SerializeField]
        private float m_HeatCooldownDelay;
        public float HeatCooldownDelay => m_HeatCooldownDelay;

        [SerializeField]
        private float m_HeatCooldownTime;
        public float HeatCooldownTime => m_HeatCooldownTime;

        [Title("Ammo"), SerializeField]
        private AmmoType m_AmmoType;
        public AmmoType AmmoType => m_AmmoType;

        [SerializeField]
        private WeaponScanType m_ScanType;
        public WeaponScanType ScanType => m_ScanType;

        /// <summary>
        /// ShowIf only hides these fields in the inspector when the scan type differs; their values
        /// stay serialized.
        /// </summary>
        [Title("Hitscan"), ShowIf("m_ScanType", WeaponScanType.Hitscan), SerializeField]
        private float m_HitscanRange;
        /// <summary>
        /// Range is the public name for m_HitscanRange.
        /// </summary>
        public float Range => m_HitscanRange;

        [ShowIf("m_ScanType", WeaponScanType.Hitscan), SerializeField]
        private bool m_CanPenetrateTarget;
        public bool CanPenetrateTarget => m_CanPenetrateTarget;

        [Title("Projectile"), ShowIf("m_ScanType", WeaponScanType.Projectile), SerializeField]
        private ProjectileData m_ProjectileData;
        public ProjectileData ProjectileData => m_ProjectileData;

        /// <summary>
        /// Stays null for hitscan weapons; Init fills it once and skips creation whenever it is
        /// already set.
        /// </summary>
        [ShowIf("m_ScanType", WeaponScanType.Projectile), SerializeField, ReadOnly]
        private Pool m_ProjectilePool;

        /// <summary>
        /// Hands out a pooled projectile; this needs Init to have created the pool, so a hitscan
        /// weapon has no pool to draw from.
        /// </summary>
        public bool GetProjectileInstance(out Projectile projectile)
        {
            return m_ProjectilePool.GetObject(out projectile);
        }


        /// <summary>
        /// Three spread settings, min, max and add, each holding a horizontal and a vertical range.
        /// </summary>
        [Title("Spread"), SerializeField,]
        private WeaponSpread m_SpreadMin;
        public WeaponSpread SpreadMin => m_SpreadMin;

        [SerializeField,]
        private WeaponSpread m_SpreadMax;
        public WeaponSpread SpreadMax => m_SpreadMax;

        [SerializeField,]
        private WeaponSpread m_SpreadAdd;
        public WeaponSpread SpreadAdd => m_SpreadAdd;


        [Title("Zoom"), SerializeField, Min(0)]
        private float m_ZoomMagnification = 1f;
        public float ZoomMagnification => m_ZoomMagnification;

        [SerializeField, Min(0)]
        private float m_ZoomSpeed = 10f;
        public float ZoomSpeed => m_ZoomSpeed;

        [SerializeField, Min(0)]
        private float m_PlayerSpeedMultiplier = 1f;
        public float PlayerSpeedMultiplier => m_PlayerSpeedMultiplier;


        [SerializeField]
        private VisualCameraRecoil m_VisualCameraRecoil = new VisualCameraRecoil();
        public VisualCameraRecoil CameraRecoil => m_VisualCameraRecoil;

        [SerializeField,]
        private VisualWeaponRecoil m_VisualWeaponRecoil = new VisualWeaponRecoil();
        public VisualWeaponRecoil WeaponRecoil => m_VisualWeaponRecoil;


        [Title("Audio"), SerializeField]
        private WeaponAudio m_Audio = new WeaponAudio();
        public WeaponAudio Audio => m_Audio;


        [Title("UI"), SerializeField,]
        private CrosshairData m_Crosshair;
        public CrosshairData Crosshair => m_Crosshair;


        /// <summary>
        /// Magazine and chamber state live on the asset, so every user that references this
        /// WeaponData shares them.
        /// </summary>
        [Title("Temporary"), SerializeField, ReadOnly]
        private int m_BulletsInMagazine;
        public int BulletsInMagazine { get => m_BulletsInMagazine; set => m_BulletsInMagazine = value; }

        [SerializeField, ReadOnly]
        private bool m_BulletInChamber;
        public bool BulletInChamber { get => m_BulletInChamber; set => m_BulletInChamber = value; }


        /// <summary>
        /// Returns the same instance so callers can chain the call.
        /// </summary>
        public WeaponData Init(int index)
        {
            m_DataIndex = index;

            // The pool is built only for projectile weapons that have a prefab and no pool yet, so
            // repeated Init calls reuse the first pool.
            if (m_ScanType == WeaponScanType.Projectile && m_ProjectilePool == null && m_ProjectileData.ProjectilePrefab != null)
            {
                // The size is Firerate times BulletsPerShot times projectile Lifetime, rounded,
                // plus one: 10, 1 and 2 give 20 plus one, which is 21 objects.
                int count = Mathf.RoundToInt(m_Firerate * m_BulletsPerShot * m_ProjectileData.Lifetime) + 1;
                // The pool name joins this asset's name and the prefab's name with an underscore.
                PoolData data =
                    new PoolData(name + "_" + m_ProjectileData.ProjectilePrefab.name, m_ProjectileData.ProjectilePrefab.gameObject, count, true, m_ProjectileData.Lifetime);

                m_ProjectilePool = PoolManager.CreatePool(data, null);
            }

            return this;
        }
    }
}
