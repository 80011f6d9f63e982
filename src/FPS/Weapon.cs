/*
 * Runs one first-person weapon through a state machine kept in m_WeaponState: Ready,
 * ShootingWarmup, Shooting, ShootingCooldown, Reloading and Cocking. Input events and per-frame
 * polling of the Fire button request transitions, and SetState starts the timers, sounds and
 * animator values tied to each state. m_Data holds the active WeaponData and supplies every tuning
 * value; a switch requested outside Ready is parked in m_DataQueued, and Update retries it each
 * frame. Shoot takes ammo from the magazine or straight from the shared AmmoPool, fires hitscan or
 * projectile pellets with spread, and adds heat that UpdateHeat drains. SetActive(true) loads data
 * index 0 and fills the magazine from the pool, and only an active weapon polls fire input.
 */
using QUARILOR.InputSystem;
using QUARILOR.MMD.Extensions;
using QUARILOR.Pooling;
using FPS.Events;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FPS
{
    public class Weapon : MonoBehaviour
    {
        WeaponController m_WeaponController;
        FPSCharacterController m_CharacterController;
        /// <summary>
        /// Cached in Awake and hides Component.transform, so per-frame position reads use the
        /// stored reference.
        /// </summary>
        Transform transform;

        [SerializeField, ReadOnly] bool m_IsActive;
        [SerializeField] WeaponType m_WeaponType;
        [Header("Data")]
        [SerializeField] List<WeaponData> m_WeaponDataList = new List<WeaponData>();
        [SerializeField] GameObject m_Model;
        [SerializeField] Animator m_ModelAnimator;
        [SerializeField] MuzzleFlash m_MuzzleFlash;
        [SerializeField] AudioSource m_AudioSource;

        /// <summary>
        /// SetWeaponData can swap these for component copies while they are playing, so after a
        /// data switch the fields may point to newly added components.
        /// </summary>
        [SerializeField] AudioSource m_AudioShoot;
        [SerializeField] AudioSource m_AudioReload;
        [SerializeField] AudioSource m_AudioCock;
        [SerializeField] AudioSource m_AudioEmpty;
        [SerializeField] AudioSource m_AudioWarmup;
        [SerializeField] AudioSource m_AudioCooldown;
        [SerializeField] AudioSource m_AudioSwitchWeaponMode;
        /// <summary>
        /// A switch requested while the state is not Ready is held in m_DataQueued; SetWeaponData
        /// clears it once the data is applied to m_Data.
        /// </summary>
        [SerializeField, ReadOnly] WeaponData m_Data;
        [SerializeField, ReadOnly] WeaponData m_DataQueued;

        /// <summary>
        /// Pool for the current ammo type, fetched from the weapon controller on every data switch.
        /// Reloads draw from it, and deactivation returns the magazine's rounds to it.
        /// </summary>
        [SerializeField, ReadOnly] AmmoPool m_AmmoPool;

        /// <summary>
        /// Rebuilt from the data's spread limits on each data switch; reset on state changes and on
        /// fire press or release, and grown once per shot.
        /// </summary>
        WeaponSpreadPattern m_SpreadPattern = new WeaponSpreadPattern();

        public WeaponType WeaponType => m_WeaponType;
        public WeaponData Data => m_Data;

        public int BulletsInMagazine => m_BulletsInMagazine;
        int m_BulletsInMagazine;
        /// <summary>
        /// Set when Cocking finishes; StopReloading reads it to choose between Ready and Cocking.
        /// </summary>
        bool m_IsBulletInChamber;


        #region Heat
        public float HeatValue => m_HeatValue;
        /// <summary>
        /// Each shot adds HeatPerShot; at 1 or more the weapon is overheated until UpdateHeat
        /// brings heat back to exactly 0.
        /// </summary>
        float m_HeatValue;

        public bool IsOverheated => m_IsOverheated;
        bool m_IsOverheated;
        /// <summary>
        /// Seconds after the last heating shot before heat starts to drain.
        /// </summary>
        float t_HeatCooldownDelay;

        Vector3 m_Spread = Vector3.zero;
        /// <summary>
        /// Shared buffer that AdjustDamageData refills for every pellet.
        /// </summary>
        DamageData m_DamageDataAdjusted = new DamageData();
        #endregion

        public AnimatorOverrideController m_HandsAnimator;


        #region State Machine #Draw
        public WeaponState m_WeaponState;
        /// <summary>
        /// Written by SetState just before each real change.
        /// </summary>
        public WeaponState m_WeaponStateLast;

        /// <summary>
        /// Lets the held Fire button keep shooting. After each shot or burst it takes the data's
        /// HasAutofire value, so a weapon without autofire stops until a Fire input event sets it
        /// true again.
        /// </summary>
        bool m_Autofire;
        /// <summary>
        /// Countdown before the next shot or burst may start. It also ticks while the weapon is
        /// inactive.
        /// </summary>
        float t_FireRate;
        /// <summary>
        /// Shots fired in the current burst, compared with BurstCount in Update.
        /// </summary>
        int m_ShotCount;

        float t_BurstTimer;
        float t_ReloadTimer;
        float t_CockTimer;
        float t_ShootingWarmupTimer;
        float t_ShootingCooldown;
        #endregion

        protected virtual void Awake()
        {
            m_WeaponController = WeaponController.Instance;
            m_CharacterController = FPSCharacterController.Instance;

            transform = base.transform;
        }

        /// <summary>
        /// Each data entry gets its index before entry 0 is selected silently, so no mode-switch
        /// sound plays at startup.
        /// </summary>
        protected virtual void Start()
        {
            for (int i = 0; i < m_WeaponDataList.Count; i++)
            {
                m_WeaponDataList[i].Init(i);
            }
            SetWeaponData(0, true);
        }

        /// <summary>
        /// An index past the end falls back to 0 with a warning. For example, AltFire asking for
        /// index 1 on a weapon with a single entry stays on entry 0. Negative indices are not
        /// checked.
        /// </summary>
        void SetWeaponData(int dataIndex, bool silent = false)
        {
            if (dataIndex >= m_WeaponDataList.Count)
            {
                Debug.LogWarning($"Cannot set weapon data [{dataIndex}] for [{gameObject.name}], fallback to 0");
                dataIndex = 0;
            }
            SetWeaponData(m_WeaponDataList[dataIndex], silent);
        }

        void SetWeaponData(WeaponData data, bool silent = false)
        {
            // The switch clip is loaded (and played unless silent) only when nothing is queued
            // yet, so the sound does not restart every frame while Update retries a queued switch.
            if (m_DataQueued == null)
            {
                m_AudioSwitchWeaponMode.clip = data.Audio.m_ClipSwitchWeaponMode;
                if (silent == false)
                {
                    m_AudioSwitchWeaponMode.Play();
                }
            }

            // Zoom is left alone during Shooting. Because Update re-submits queued data each
            // frame, the zoom for the queued data is applied once the state leaves Shooting.
            if (m_WeaponState != WeaponState.Shooting)
            {
                if (data.ZoomMagnification != 0f)
                {
                    FPSControllers.CameraController.Zoom(data.ZoomMagnification, data.ZoomSpeed);
                }
                else
                {
                    FPSControllers.CameraController.ResetZoom();
                }
            }

            // Speed applies at once, even when the data switch itself is only queued below.
            FPSControllers.CharacterController.m_OverallSpeedMultiplier = data.PlayerSpeedMultiplier;

            // Outside Ready the switch is deferred: the data is queued and the method returns
            // before m_Data, ammo or audio change. Update passes m_DataQueued back in each frame
            // until the state is Ready.
            if (m_WeaponState != WeaponState.Ready)
            {
                if (m_DataQueued != data)
                {
                    m_DataQueued = data;
                    print("m_DataQueued " + m_DataQueued.DataIndex);

                }
                return;
            }

            // Plays the switch sound on an applied swap. For a queued switch now being applied,
            // this is where the sound plays, using the clip loaded when the switch was first
            // queued.
            if (m_Data != null && silent == false)
            {
                m_AudioSwitchWeaponMode.Play();
            }

            m_DataQueued = null;
            m_Data = data;

            // Every data switch re-fetches the pool for the new ammo type, so modes with different
            // ammo types draw on different pools.
            FPSControllers.WeaponController.GetAmmoPool(m_Data.AmmoType, out m_AmmoPool);

            // A shoot or reload sound that is still playing keeps its old clip: that component is
            // destroyed after the clip's length and a copy takes its place for the new clip, so
            // the old sound is not cut off.
            if (m_AudioShoot.isPlaying)
            {
                Destroy(m_AudioShoot, m_AudioShoot.clip.length);
                m_AudioShoot = gameObject.CopyComponent(m_AudioShoot);
            }
            m_AudioShoot.clip = data.Audio.m_ClipShoot;
            if (m_AudioReload.isPlaying)
            {
                Destroy(m_AudioReload, m_AudioReload.clip.length);
                m_AudioReload = gameObject.CopyComponent(m_AudioReload);
            }


            m_AudioReload.clip = data.Audio.m_ClipReload;
            m_AudioEmpty.clip = data.Audio.m_ClipEmpty;
            m_AudioCock.clip = data.Audio.m_ClipCock;
            m_AudioWarmup.clip = data.Audio.m_ClipWarmup;
            m_AudioCooldown.clip = data.Audio.m_ClipCooldown;
            m_SpreadPattern = new WeaponSpreadPattern(m_Data.SpreadMin, m_Data.SpreadMax, m_Data.SpreadAdd);
        }

        /// <summary>
        /// Returns false and changes nothing while the weapon is not Ready or is overheated, so it
        /// cannot be switched mid-reload, mid-burst or while hot. Activation reloads data 0 and
        /// sets the magazine to the count the pool hands out for MagazineSize; deactivation returns
        /// the magazine's rounds to the pool.
        /// </summary>
        public bool SetActive(bool active)
        {
            if (m_WeaponState != WeaponState.Ready || m_IsOverheated)
            {
                return false;
            }

            m_IsActive = active;
            m_Model.SetActive(active);
            m_MuzzleFlash.SetActive(false);

            if (active == true)
            {
                SetWeaponData(0, true);
                m_BulletsInMagazine = m_AmmoPool.GetAmmo(m_Data.MagazineSize);
                // Handlers are added only on activation (and while enabled) and removed on
                // deactivation. Calling SetActive(true) twice would subscribe them twice.
                OnEnable();
            }
            else
            {
                // The pool is only fetched once data has been applied, so it can still be unset
                // here.
                if (m_AmmoPool)
                {
                    m_AmmoPool.AddAmmo(m_BulletsInMagazine);
                }
                OnDisable();
            }

            return true;
        }

        // Input reaches an active weapon only while it is enabled: disabling (pausing) or
        // destroying it drops the handlers, and enabling it adds them again.
        void OnEnable()
        {
            if (m_IsActive && isActiveAndEnabled)
            {
                InputController.InputEvent += InputController_InputEvent;
                InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
                InputController.ButtonReleasedEvent += InputController_ButtonReleasedEvent;
            }
        }

        /// <summary>
        /// Unsubscribing a handler that was never added has no effect, so this can run
        /// unconditionally.
        /// </summary>
        void OnDisable()
        {
            InputController.InputEvent -= InputController_InputEvent;
            InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
            InputController.ButtonReleasedEvent -= InputController_ButtonReleasedEvent;
        }

        /// <summary>
        /// A request for the current state returns early, so timers and sounds start only on a real
        /// change. Spread resets on every change. A warmup or cooldown time of zero or less goes
        /// straight on to the next state through a recursive call.
        /// </summary>
        void SetState(WeaponState state)
        {
            if (m_WeaponState == state)
            {
                return;
            }

            m_WeaponStateLast = m_WeaponState;
            m_WeaponState = state;

            if (m_WeaponState == WeaponState.Shooting)
            {
                if (m_ModelAnimator != null)
                {
                    m_ModelAnimator.SetBool("Shooting", true);
                }
            }
            else
            {
                if (m_ModelAnimator != null)
                {
                    m_ModelAnimator.SetBool("Shooting", false);
                }
            }

            m_SpreadPattern.Reset();

            switch (m_WeaponState)
            {
                case WeaponState.ShootingWarmup:
                    if (m_Data.WarmupTime > 0)
                    {
                        t_ShootingWarmupTimer = m_Data.WarmupTime;
                        m_AudioWarmup.Play();
                    }
                    else
                    {
                        SetState(WeaponState.Shooting);
                    }
                    break;
                case WeaponState.ShootingCooldown:
                    if (m_Data.CooldownTime > 0)
                    {
                        t_ShootingCooldown = m_Data.CooldownTime;
                        m_AudioCooldown.Play();
                    }
                    else
                    {
                        SetState(WeaponState.Ready);
                    }
                    break;
                case WeaponState.Reloading:
                    t_ReloadTimer = m_Data.ReloadTime;
                    m_AudioReload.Play();
                    // Scales the reload animation to fill ReloadTime. A 2 s "@Reload" clip with
                    // ReloadTime 4 gives speed 0.5. With no matching clip the length stays 1, so
                    // ReloadTime 4 gives 0.25. If several clips match, the last one wins.
                    float clipLength = 1;
                    foreach (var clip in m_ModelAnimator.runtimeAnimatorController.animationClips)
                    {
                        if (clip.name.Contains("@Reload"))
                        {
                            clipLength = clip.length;
                        }
                    }

                    m_ModelAnimator.speed = (1f / m_Data.ReloadTime) * clipLength;
                    m_ModelAnimator.SetTrigger("Reload");
                    break;
                case WeaponState.Cocking:
                    t_CockTimer = m_Data.CockTime;
                    m_AudioCock.Play();
                    break;
            }
        }

        /// <summary>
        /// Data flagged OverrideInput ignores every input event here and skips Fire polling in
        /// Update.
        /// </summary>
        private void InputController_InputEvent(InputInfo inputInfo)
        {
            if (m_Data.OverrideInput)
            {
                return;
            }

            if (inputInfo.Equals(InputActionType.Reload))
            {
                Reload();
            }
            else if (inputInfo.Equals(InputActionType.AltFire))
            {
                // Holding AltFire selects data 1 and releasing it selects data 0. Either switch
                // may be queued until the state is Ready.
                if (inputInfo.IsPressed)
                {
                    SetWeaponData(1);
                }
                else
                {
                    SetWeaponData(0);
                }
            }
            else if (inputInfo.Equals(InputActionType.Fire))
            {
                if (inputInfo.IsPressed)
                {
                    print("Fire pressed");
                    m_Autofire = true;
                    m_SpreadPattern.Reset();

                    // Pressing Fire during a reload cancels it only when the magazine already
                    // holds at least one shot's worth of ammo; StopReloading then goes to Ready or
                    // Cocking.
                    if (m_WeaponState == WeaponState.Reloading)
                    {
                        if (m_Data.MagazineSize > 0 && m_BulletsInMagazine >= m_Data.AmmoConsumptionPerShot)
                        {
                            StopReloading();
                        }
                    }
                    else if (CheckAmmo(false) == false)
                    {
                        m_AudioEmpty.Play();
                        UIController.Instance.ScreenMessage("No ammo");
                    }
                }
                else
                {
                    // Releasing Fire clears burst progress. A warmup that has not finished returns
                    // to Ready, and active shooting moves on to the cooldown.
                    print("Fire release");
                    m_Autofire = true;
                    m_SpreadPattern.Reset();
                    m_ShotCount = 0;
                    t_BurstTimer = 0;

                    if (m_WeaponState == WeaponState.ShootingWarmup)
                    {
                        SetState(WeaponState.Ready);
                    }
                    else if (m_WeaponState == WeaponState.Shooting)
                    {
                        SetState(WeaponState.ShootingCooldown);
                    }
                }
            }
        }

        private void InputController_ButtonPressedEvent(InputInfo inputInfo)
        {
        }

        private void InputController_ButtonReleasedEvent(InputInfo inputInfo)
        {
        }

        protected virtual void Update()
        {
            // The fire-rate timer and heat keep cooling while the weapon is inactive.
            if (t_FireRate > 0)
            {
                t_FireRate -= Time.deltaTime;
            }

            UpdateHeat();

            if (m_IsActive == false)
            {
                return;
            }

            // Starts a reload automatically once the magazine cannot cover one shot. Reload checks
            // ReadyToReload first, so a weapon without a magazine, a full magazine or an empty
            // pool starts nothing.
            if (m_WeaponState != WeaponState.Reloading && m_Data.MagazineSize > 0 && m_BulletsInMagazine < m_Data.AmmoConsumptionPerShot)
            {
                Reload();
            }

            // Retries a deferred data switch; it is applied only once the state is Ready.
            if (m_DataQueued != null)
            {
                SetWeaponData(m_DataQueued);
            }

            switch (m_WeaponState)
            {
                case WeaponState.Reloading:
                    UpdateReloading();
                    break;
                case WeaponState.Cocking:
                    if ((t_CockTimer -= Time.deltaTime) <= 0)
                    {
                        SetState(WeaponState.Ready);
                        m_IsBulletInChamber = true;
                    }
                    break;
                case WeaponState.ShootingCooldown:
                    if ((t_ShootingCooldown -= Time.deltaTime) <= 0)
                    {
                        SetState(WeaponState.Ready);
                    }
                    break;
            }

            if (m_Data.OverrideInput)
            {
                return;
            }

            // Polls the held button each frame. Ready starts the warmup, the warmup counts down to
            // Shooting, and Shooting fires when the fire-rate timer allows.
            if (FPSControllers.InputController.ButtonPressed(InputActionType.Fire))
            {
                #region State Machine Behaviour #Draw
                switch (m_WeaponState)
                {
                    case WeaponState.Ready:
                        SetState(WeaponState.ShootingWarmup);
                        break;
                    case WeaponState.ShootingWarmup:
                        if (t_ShootingWarmupTimer > 0)
                        {
                            t_ShootingWarmupTimer = Mathf.MoveTowards(t_ShootingWarmupTimer, 0, Time.deltaTime);
                        }
                        else
                        {
                            SetState(WeaponState.Shooting);
                        }
                        break;
                    case WeaponState.Shooting:
                        if (m_Autofire && t_FireRate <= 0)
                        {
                            // Burst mode fires up to BurstCount shots spaced 1/BurstRate seconds
                            // apart, then waits 1/Firerate. With BurstCount 3, BurstRate 10 and
                            // Firerate 2, shots land at about 0, 0.1 and 0.2 s, followed by a 0.5
                            // s pause. A Shoot that fails is not counted.
                            if (m_Data.BurstCount > 1)
                            {
                                if (m_ShotCount < m_Data.BurstCount)
                                {
                                    if ((t_BurstTimer -= Time.deltaTime) <= 0)
                                    {
                                        if (m_Data.BurstRate > 0)
                                        {
                                            t_BurstTimer = 1f / m_Data.BurstRate;
                                        }

                                        Shoot();
                                    }
                                }
                                else
                                {
                                    if (m_Data.Firerate > 0)
                                    {
                                        t_FireRate = 1 / m_Data.Firerate;
                                    }
                                    m_Autofire = m_Data.HasAutofire;
                                    m_ShotCount = 0;
                                    m_SpreadPattern.Reset();
                                }
                            }
                            else
                            {
                                // In single-shot mode the fire-rate wait is set only after a shot
                                // actually fires.
                                if (Shoot())
                                {
                                    if (m_Data.Firerate > 0)
                                    {
                                        t_FireRate = 1 / m_Data.Firerate;
                                    }
                                    m_Autofire = m_Data.HasAutofire;
                                    m_ShotCount = 0;
                                }
                            }
                        }
                        break;
                }
                #endregion
            }
        }

        /// <summary>
        /// Overheating latches at heat 1 or more and clears only when heat reaches exactly 0. After
        /// the delay, heat drains at 1/HeatCooldownTime per second, so HeatCooldownTime 2 takes
        /// full heat to 0 in 2 s; a value of zero or less clears heat at once. Nothing here runs
        /// while heat is 0.
        /// </summary>
        void UpdateHeat()
        {
            if (m_HeatValue > 0)
            {
                if (m_HeatValue >= 1)
                {
                    m_IsOverheated = true;
                }
                if (t_HeatCooldownDelay > 0)
                {
                    t_HeatCooldownDelay = Mathf.MoveTowards(t_HeatCooldownDelay, 0, Time.deltaTime);
                }
                else
                {
                    if (m_Data.HeatCooldownTime <= 0)
                    {
                        m_HeatValue = 0;
                    }
                    else
                    {
                        m_HeatValue = Mathf.MoveTowards(m_HeatValue, 0, (1f / m_Data.HeatCooldownTime) * Time.deltaTime);
                    }
                    if (m_HeatValue == 0)
                    {
                        m_IsOverheated = false;
                    }
                }
            }
        }

        bool Shoot()
        {
            if (ReadyToShoot() == false)
            {
                return false;
            }

            if (CheckAmmo(true) == false)
            {
                return false;
            }

            m_ModelAnimator.SetTrigger("Shoot");
            m_AudioShoot.Play();
            if (m_MuzzleFlash != null)
            {
                m_MuzzleFlash.SetActive(true);
            }

            // Each pellet takes its own spread sample. The pattern grows once per shot, not per
            // pellet. A scan type other than hitscan or projectile fires nothing but still
            // consumes ammo and heat.
            for (int i = 0; i < m_Data.BulletsPerShot; i++)
            {
                Vector2 spread = (Vector2)m_SpreadPattern.GetRandom();
                switch (m_Data.ScanType)
                {
                    case WeaponScanType.Hitscan:
                        ShootHitscan(spread);
                        break;
                    case WeaponScanType.Projectile:
                        ShootProjectile(spread);
                        break;
                    default:
                        break;
                }
            }

            // The drain delay restarts only for data that heats per shot, so non-heating shots do
            // not hold back cooling from earlier ones.
            m_HeatValue += m_Data.HeatPerShot;
            if (m_Data.HeatPerShot > 0)
            {
                t_HeatCooldownDelay = m_Data.HeatCooldownDelay;
            }
            m_ShotCount++;
            m_SpreadPattern.Add();

            EventManager.WeaponEvents._PlayerWeaponFiredEvent(this);
            return true;
        }

        /// <summary>
        /// Checked inside Shoot, so every shot needs an expired fire-rate timer, the Shooting state
        /// and no overheat.
        /// </summary>
        bool ReadyToShoot()
        {
            if (t_FireRate > 0)
            {
                return false;
            }
            if (m_WeaponState != WeaponState.Shooting)
            {
                return false;
            }
            if (m_IsOverheated)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A MagazineSize of 0 means each shot draws directly from the pool; otherwise it uses the
        /// magazine count. With removeWhenAvailable false this only tests and takes nothing.
        /// </summary>
        bool CheckAmmo(bool removeWhenAvailable)
        {
            if (m_Data.MagazineSize == 0)
            {
                if (m_AmmoPool.HasAmmo(m_Data.AmmoConsumptionPerShot) == true)
                {
                    if (removeWhenAvailable == true)
                    {
                        m_AmmoPool.GetAmmo(m_Data.AmmoConsumptionPerShot);
                    }
                    return true;
                }
            }
            else
            {
                if (m_BulletsInMagazine >= m_Data.AmmoConsumptionPerShot)
                {
                    if (removeWhenAvailable == true)
                    {
                        m_BulletsInMagazine -= m_Data.AmmoConsumptionPerShot;
                        // Firing the last round empties the chamber, so the next reload cocks.
                        m_IsBulletInChamber &= m_BulletsInMagazine >= m_Data.AmmoConsumptionPerShot;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The aim is the camera's forward vector plus the spread converted to world space. A Range
        /// of zero or less falls back to the camera's far clip plane.
        /// </summary>
        void ShootHitscan(Vector2 spread)
        {
            FightLogicHelper.ShootHitscan(
                FPSControllers.CameraController.CameraTransform.position,
                FPSControllers.CameraController.CameraTransform.forward + FPSControllers.CameraController.CameraTransform.TransformDirection(spread),
                m_Data.Range > 0 ? m_Data.Range : FPSControllers.CameraController.Camera.farClipPlane,
                FightLogicHelper.LAYER_MASK_PLAYER_HITSCAN,
                FPSControllers.PlayerController.FightLogic,
                AdjustDamageData(),
                m_Data.ExplosionData,
                m_Data.CanPenetrateTarget,
                OnWeaponHit);
        }

        /// <summary>
        /// Fires only when the data supplies a projectile instance. The projectile starts one unit
        /// in front of the weapon and travels along the spread camera direction.
        /// </summary>
        void ShootProjectile(Vector2 spread)
        {
            Projectile instance = null;
            if (m_Data.GetProjectileInstance(out instance))
            {
                instance.m_OwnerFL = FPSControllers.PlayerController.FightLogic;
                FightLogicHelper.ShootProjectile(
                    transform.position + transform.forward,
                    FPSControllers.CameraController.CameraTransform.forward + FPSControllers.CameraController.CameraTransform.TransformDirection(spread),
                    instance,
                    m_Data.ProjectileData,
                    AdjustDamageData(),
                    m_Data.ExplosionData);
            }
        }

        /// <summary>
        /// Pain and stun chances are split across pellets: 8 pellets with a 0.4 pain chance give
        /// 0.05 each. Base damage is scaled by the controller's multiplier and doubled for one
        /// difficulty setting. Each call overwrites the object the previous call returned.
        /// </summary>
        DamageData AdjustDamageData()
        {
            m_DamageDataAdjusted.Init(m_Data.DamageData);
            m_DamageDataAdjusted.BaseDamage *= m_WeaponController.DamageMultiplier;
            m_DamageDataAdjusted.PainChance *= 1f / m_Data.BulletsPerShot;
            m_DamageDataAdjusted.StunChance *= 1f / m_Data.BulletsPerShot;

            GameDifficultyType difficulty = GameController.Instance.GameSettings.Difficulty;
            switch (difficulty)
            {
                case GameDifficultyType.I_CAN_PLAY_THE_MUSIC:
                    m_DamageDataAdjusted.BaseDamage *= 2;
                    break;
            }

            return m_DamageDataAdjusted;
        }

        void CheckHit(Hitbox hitbox)
        {
        }

        /// <summary>
        /// A reload is pointless when the weapon has no magazine, the magazine is full or the pool
        /// is empty.
        /// </summary>
        bool ReadyToReload()
        {
            if (m_Data.MagazineSize == 0 ||
                m_Data.MagazineSize == m_BulletsInMagazine ||
                m_AmmoPool.CurrentAmount == 0)
            {
                return false;
            }
            return true;
        }

        void Reload()
        {
            if (ReadyToReload() == false)
            {
                return;
            }

            SetState(WeaponState.Reloading);
        }

        /// <summary>
        /// Finishing or cancelling a reload skips cocking only while a round is still chambered.
        /// </summary>
        void StopReloading()
        {
            if (m_IsBulletInChamber == true)
            {
                SetState(WeaponState.Ready);
            }
            else
            {
                SetState(WeaponState.Cocking);
            }
        }

        /// <summary>
        /// Each time ReloadTime elapses, up to AmmoPerReload rounds move from the pool into the
        /// magazine, and the timer restarts until the magazine is full or the pool is empty. With
        /// MagazineSize 8, 3 loaded and AmmoPerReload 1, that takes five cycles; when AmmoPerReload
        /// covers the gap, one cycle is enough.
        /// </summary>
        void UpdateReloading()
        {
            if (m_WeaponState != WeaponState.Reloading ||
                m_Data.MagazineSize == 0)
            {
                return;
            }

            if (t_ReloadTimer > 0)
            {
                t_ReloadTimer = Mathf.MoveTowards(t_ReloadTimer, 0, Time.deltaTime);
            }
            else
            {
                if (m_AmmoPool.HasAmmo() && ReadyToReload())
                {
                    int needed = m_Data.MagazineSize - m_BulletsInMagazine;
                    print("i need " + needed);
                    needed = Mathf.Min(needed, m_Data.AmmoPerReload);
                    print("i want " + needed);
                    int got = m_AmmoPool.GetAmmo(needed);
                    print("i got " + got);
                    m_BulletsInMagazine += got;

                    // The check runs again after the transfer, since the magazine may now be full
                    // or the pool drained.
                    if (ReadyToReload() == true)
                    {
                        t_ReloadTimer = m_Data.ReloadTime;
                    }
                    else
                    {
                        StopReloading();
                    }
                }
            }
        }

        /// <summary>
        /// For every hit that produced damage info, a popup is taken from the pool at the hit point
        /// and filled with that info.
        /// </summary>
        void OnWeaponHit(RaycastHit hitInfo, DamageInfo damageInfo, SurfaceType surfaceType)
        {
            if (damageInfo != null)
            {
                if (PoolManager.GetObject<DamageInfoPopup>("damage_info_popup", hitInfo.point, Quaternion.identity, out var popup))
                {
                    popup.Init(damageInfo);
                }
            }
        }
    }
}
