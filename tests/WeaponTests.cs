using System.Collections.Generic;
using System.Linq;
using Example;
using FPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>B1-B7: the weapons on the start's level (a hitscan pistol and a rocket launcher).</summary>
    public class WeaponTests : EngineTest
    {
        WeaponController m_Weapons;
        AmmoPool m_Bullets, m_Rockets;
        Vector3 m_EnemyAt = Level.EnemySpawnPosition;

        Weapon Active => m_Weapons.ActiveWeapon;
        Weapon Slot(WeaponType type) => m_Weapons.WeaponSlotDict[type].Weapon;
        Enemy Enemy => Object.FindObjectOfType<Enemy>();

        void Load(params (string field, object value)[] pistol) => Load(null, pistol);

        /// <summary>
        /// Loads the level, sets fields of the pistol's data, runs the setup and runs until the
        /// pistol is drawn.
        /// </summary>
        void Load(System.Action setup, params (string field, object value)[] pistol)
        {
            Level.Load();
            m_Weapons = WeaponController.Instance;
            m_Bullets = m_Weapons.AmmoPoolDict[Level.Bullets];
            m_Rockets = m_Weapons.AmmoPoolDict[Level.Rockets];
            var data = ((List<WeaponData>)Level.Get(Slot(Level.Pistol), "m_WeaponDataList"))[0];
            foreach (var (field, value) in pistol) Set(data, field, value);
            Object.FindObjectOfType<EnemySpawner>().transform.position = m_EnemyAt;
            setup?.Invoke();
            EngineHost.Run(1.1f);
        }

        static void Tap(string button)
        {
            EngineHost.SetButton(button, true);
            EngineHost.Step();
            EngineHost.SetButton(button, false);
            EngineHost.Step();
        }

        static void TapKey(KeyCode key)
        {
            EngineHost.SetKey(key, true);
            EngineHost.Step();
            EngineHost.SetKey(key, false);
            EngineHost.Step();
        }

        static void Cycle(float value)
        {
            EngineHost.SetAxis("CycleWeapon", value);
            EngineHost.Step();
            EngineHost.SetAxis("CycleWeapon", 0f);
            EngineHost.Step();
        }

        /// <summary>Holds Fire long enough for one shot at the pistol's fire rate.</summary>
        static void Shoot()
        {
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.1f);
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(0.2f);
        }

        /// <summary>Copies of the prefab shown in the scene (pooled effects and decals).</summary>
        static int Shown(string prefab) => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith(prefab) && t.gameObject.activeInHierarchy);

        bool Plays(string source) => ((AudioSource)Level.Get(Active, source)).isPlaying;

        static Sprite Crosshair => Object.FindObjectOfType<FPSPlayerHUDUI>().GetComponentsInChildren<Image>(true).First(i => i.name == "Crosshair").sprite;

        [Fact]
        public void SlotsHoldTheWeaponsAndDrawTheStartingOneThenKeysAndCyclingSwitch()
        {
            Level.Load();
            m_Weapons = WeaponController.Instance;
            Weapon pistol = Slot(Level.Pistol), launcher = Slot(Level.Launcher);
            var root = FPSCharacterController.Instance.WeaponRootAnimated;
            Assert.True(pistol.transform.parent == root && launcher.transform.parent == root);
            // Cycling before the first weapon is drawn does nothing.
            Cycle(1f);
            EngineHost.Run(0.86f);
            Assert.Null(Active);
            Assert.True(m_Weapons.WeaponSlotDict[Level.Pistol].IsUnlocked);
            Assert.False(pistol.transform.Find("Model").gameObject.activeSelf);

            EngineHost.Run(0.2f);
            Assert.Equal(pistol, Active);
            Assert.True(pistol.transform.Find("Model").gameObject.activeSelf);
            Assert.Equal("crosshair_pistol", Crosshair.name);

            // The launcher is locked: neither its key nor cycling selects it.
            TapKey(KeyCode.Alpha2);
            Cycle(1f);
            Assert.Equal(pistol, Active);

            m_Weapons.WeaponSlotDict[Level.Launcher].Unlock();
            TapKey(KeyCode.Alpha2);
            Assert.Equal(launcher, Active);
            Assert.False(pistol.transform.Find("Model").gameObject.activeSelf);
            Assert.Equal("crosshair_launcher", Crosshair.name);
            TapKey(KeyCode.Alpha2);
            Assert.Equal(launcher, Active);
            Cycle(1f);
            Assert.Equal(pistol, Active);
            Cycle(-1f);
            Assert.Equal(launcher, Active);
            TapKey(KeyCode.Alpha1);
            Assert.Equal(pistol, Active);
            AssertNoExceptions();
        }

        [Fact]
        public void EachShotHitsWithTheWeaponsDamageTimesTheMultiplierAndShowsItsEffects()
        {
            m_EnemyAt = new Vector3(0f, 0f, 16f);
            Load(("m_DamageData", new DamageData(10f, 1f, 1f, 0.4f, 0.2f)), ("m_BulletsPerShot", 2));
            var hits = new List<DamageInfo>();
            Enemy.FightLogic.DamageTakenEvent += hits.Add;
            m_Weapons.DamageMultiplier = 1.5f;
            var hud = Object.FindObjectOfType<FPSPlayerHUDUI>().GetComponentsInChildren<RectTransform>(true).First(r => r.name == "Crosshair");
            float crosshair = hud.sizeDelta.x;

            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.06f);

            // Two pellets at the head (damage x2 there), each with half the pain and stun chances.
            Assert.Equal(2, hits.Count);
            Assert.All(hits, h => Assert.Equal((30f, 0.2f, 0.1f), (h.DamageData.BaseDamage, h.DamageData.PainChance, h.DamageData.StunChance)));
            Assert.Equal(11, Active.BulletsInMagazine);
            Assert.Equal((2, 2, 2, 2, 2), (Shown("ImpactFlesh"), Shown("BulletWound"), Shown("BloodSplatter"), Shown("TracerBullet"), Shown("DamageInfoPopup")));
            Assert.Equal(0, Shown("BulletHole"));
            var audio = (AudioSource)Level.Get(Active, "m_AudioShoot");
            Assert.True(audio.isPlaying && audio.clip.name == "pistol_shoot");
            Assert.True(Active.transform.Find("MuzzleFlash/Flash").gameObject.activeSelf);
            EngineHost.Step();
            Assert.True(hud.sizeDelta.x > crosshair);
            Assert.True(FPSCharacterController.Instance.CameraOffset.EulerAngles.x < 0f);
            Assert.True(FPSCharacterController.Instance.WeaponRootOffset.Position.z < 0f);
            AssertNoExceptions();
        }

        /// <summary>
        /// Fire held for a second, then pressed again: warmup first, autofire at the fire rate, else
        /// one shot or one burst per press; cooldown after release. The enemy aside hears the shots.
        /// </summary>
        [Theory]
        [InlineData(true, 0, 0f, 0f, 4, 5)]
        [InlineData(false, 0, 0f, 0f, 1, 2)]
        [InlineData(false, 3, 0f, 0f, 3, 6)]
        [InlineData(true, 0, 0.5f, 0.5f, 2, 2)]
        public void FireGoesThroughWarmupShotsAtTheFireRateOrBurstsAndCooldown(bool autofire, int burst, float warmup, float cooldown, int shots, int shotsAfterPress)
        {
            // The enemy out of the line of fire and of its awareness radius, but in earshot.
            m_EnemyAt = new Vector3(18f, 0f, 18f);
            Load(("m_HasAutofire", autofire), ("m_BurstCount", burst), ("m_BurstRate", 20f), ("m_WarmupTime", warmup), ("m_CooldownTime", cooldown));
            EngineHost.SetButton("Fire", true);
            EngineHost.Step();
            Assert.Equal(warmup > 0f, Plays("m_AudioWarmup"));
            EngineHost.Run(0.98f);
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(0.04f);
            Assert.Equal(cooldown > 0f, Plays("m_AudioCooldown"));
            Assert.Equal(12 - shots, Active.BulletsInMagazine);
            Assert.Equal(cooldown > 0f ? WeaponState.ShootingCooldown : WeaponState.Ready, Active.m_WeaponState);
            Assert.NotEqual(EnemyState.Idle, Enemy.State);

            EngineHost.Run(cooldown);
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.2f);
            Assert.Equal(12 - shotsAfterPress, Active.BulletsInMagazine);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(false, 0, 1)]
        [InlineData(true, 1, 2)]
        public void APenetratingShotGoesOnThroughTheHitboxToTheWall(bool penetrate, int holes, int tracers)
        {
            m_EnemyAt = new Vector3(0f, 0f, 16f);
            Load(("m_CanPenetrateTarget", penetrate));
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.06f);
            Assert.Equal((1, holes, tracers), (Shown("BulletWound"), Shown("BulletHole"), Shown("TracerBullet")));
            AssertNoExceptions();
        }

        [Fact]
        public void TheMagazineFillsFromThePoolReloadsByItselfWhenEmptyAndGoesBackWhenHolstered()
        {
            Load(("m_MagazineSize", 3), ("m_AmmoPerReload", 2));
            Weapon pistol = Active;
            Assert.Equal((3, 45), (pistol.BulletsInMagazine, m_Bullets.CurrentAmount));
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.6f);
            EngineHost.SetButton("Fire", false);
            Assert.Equal((0, WeaponState.Reloading), (pistol.BulletsInMagazine, pistol.m_WeaponState));

            // Each reload cycle (a second) adds at most two rounds; the last ends with cocking.
            EngineHost.Run(1f);
            Assert.Equal((2, 43, WeaponState.Reloading), (pistol.BulletsInMagazine, m_Bullets.CurrentAmount, pistol.m_WeaponState));
            EngineHost.Run(1.05f);
            Assert.Equal((3, 42, WeaponState.Cocking), (pistol.BulletsInMagazine, m_Bullets.CurrentAmount, pistol.m_WeaponState));
            EngineHost.Run(0.4f);
            Assert.Equal(WeaponState.Ready, pistol.m_WeaponState);

            m_Weapons.WeaponSlotDict[Level.Launcher].Unlock();
            TapKey(KeyCode.Alpha2);
            Assert.Equal(45, m_Bullets.CurrentAmount);

            // Fired empty after cocking, the pistol cocks again at the end of its reload.
            TapKey(KeyCode.Alpha1);
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.6f);
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(2.05f);
            Assert.Equal((3, WeaponState.Cocking), (pistol.BulletsInMagazine, pistol.m_WeaponState));
            AssertNoExceptions();
        }

        /// <summary>
        /// The Reload button reloads; the first reload ends with cocking, which chambers a round, so
        /// the next ends without; Fire during a reload with a round in the magazine cuts it short.
        /// </summary>
        [Fact]
        public void ReloadButtonReloadsCockingOnlyWithoutARoundChamberedAndFireCutsItShort()
        {
            Load(("m_MagazineSize", 3), ("m_AmmoPerReload", 1));
            Weapon pistol = Active;
            foreach (var state in new[] { WeaponState.Cocking, WeaponState.Ready })
            {
                Shoot();
                Tap("Reload");
                Assert.Equal((2, WeaponState.Reloading), (pistol.BulletsInMagazine, pistol.m_WeaponState));
                EngineHost.Run(1.05f);
                Assert.Equal((3, state), (pistol.BulletsInMagazine, pistol.m_WeaponState));
                Assert.Equal(state == WeaponState.Cocking, Plays("m_AudioCock"));
                EngineHost.Run(0.4f);
            }

            Shoot();
            Tap("Reload");
            Shoot();
            Assert.Equal((1, WeaponState.Ready), (pistol.BulletsInMagazine, pistol.m_WeaponState));
            AssertNoExceptions();
        }

        /// <summary>
        /// With no ammo, Fire plays the empty sound and shows "No ammo"; given ammo, a weapon without
        /// a magazine fires from the pool, one with a magazine reloads first.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(12)]
        public void WithNoAmmoFireClicksAndAWeaponWithoutAMagazineFiresFromThePool(int magazine)
        {
            Load(() => m_Bullets.GetAmmo(48), ("m_MagazineSize", magazine));
            EngineHost.SetButton("Fire", true);
            EngineHost.Step();
            var empty = (AudioSource)Level.Get(Active, "m_AudioEmpty");
            Assert.True(empty.isPlaying && empty.clip.name == "pistol_empty");
            Assert.Equal("No ammo", ((Text)Level.Get(UIController.Instance, "m_TextMessage")).text);

            m_Bullets.AddAmmo(5);
            EngineHost.Run(0.6f);
            Assert.Equal(magazine == 0 ? (0, 2, WeaponState.Shooting) : (0, 5, WeaponState.Reloading),
                (Active.BulletsInMagazine, m_Bullets.CurrentAmount, Active.m_WeaponState));
            AssertNoExceptions();
        }

        [Fact]
        public void HeatFromEachShotOverheatsTheWeaponWhichNeitherFiresNorHolstersUntilCooled()
        {
            Load(("m_HeatPerShot", 0.5f), ("m_HeatCooldownDelay", 0.5f), ("m_HeatCooldownTime", 1f));
            Weapon pistol = Active;
            m_Weapons.WeaponSlotDict[Level.Launcher].Unlock();
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(1f);
            Assert.Equal((10, true), (pistol.BulletsInMagazine, pistol.IsOverheated));
            EngineHost.SetButton("Fire", false);
            TapKey(KeyCode.Alpha2);
            Assert.Equal(pistol, Active);

            // It cools after its delay, still locked until the heat is back to 0.
            EngineHost.Run(0.5f);
            Assert.True(pistol.HeatValue > 0f && pistol.HeatValue < 0.5f && pistol.IsOverheated);
            EngineHost.Run(0.4f);
            Assert.Equal((0f, false), (pistol.HeatValue, pistol.IsOverheated));
            Shoot();
            Assert.Equal(9, pistol.BulletsInMagazine);
            TapKey(KeyCode.Alpha2);
            Assert.Equal(Level.Launcher, Active.WeaponType);
            AssertNoExceptions();
        }

        [Fact]
        public void SpreadWidensPerShotToItsMaximumAndResetsOnANewState()
        {
            Load();
            var spread = ((WeaponSpreadPattern)Level.Get(Active, "m_SpreadPattern")).m_SpreadCurrent;
            // A step given as a size widens the min edge as well.
            Active.Data.SpreadAdd.Horizontal.Min = 0.1f;
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.3f);
            Assert.Equal((-0.2f, 0.2f), (spread.Horizontal.Min, spread.Vertical.Max));
            EngineHost.Run(1f);
            Assert.Equal((-0.5f, 0.5f), (spread.Horizontal.Min, spread.Vertical.Max));
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(0.1f);
            Assert.Equal((0f, 0f), (spread.Horizontal.Min, spread.Vertical.Max));
            AssertNoExceptions();
        }

        static float FieldOfView => FPSCameraController.Instance.Camera.fieldOfView;
        static float SpeedMultiplier => FPSCharacterController.Instance.m_OverallSpeedMultiplier;

        [Fact]
        public void HoldingAltFireSwitchesToTheZoomedDataAndReleasingSwitchesBack()
        {
            Load();
            Weapon pistol = Active;
            var sound = (AudioSource)Level.Get(pistol, "m_AudioSwitchWeaponMode");
            EngineHost.SetButton("AltFire", true);
            EngineHost.Run(0.06f);
            Assert.True(sound.isPlaying && sound.clip.name == "pistol_switch");
            EngineHost.Run(1f);
            Assert.Equal(("PistolZoom", 0.5f), (pistol.Data.name, SpeedMultiplier));
            Assert.Equal(50f, FieldOfView, 0);

            EngineHost.SetButton("AltFire", false);
            EngineHost.Run(1f);
            Assert.Equal(("Pistol", 1f), (pistol.Data.name, SpeedMultiplier));
            Assert.Equal(100f, FieldOfView, 0);
            AssertNoExceptions();
        }

        /// <summary>
        /// While shooting, the switch waits in the queue (the speed changes at once, the zoom
        /// afterwards); data without zoom resets the zoom.
        /// </summary>
        [Fact]
        public void AltFireWhileShootingIsQueuedUntilReadyAndDataWithoutZoomResetsIt()
        {
            Load(("m_ZoomMagnification", 0f));
            Weapon pistol = Active;
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.1f);
            EngineHost.SetButton("AltFire", true);
            EngineHost.Run(0.5f);
            Assert.Equal(("Pistol", 0.5f), (pistol.Data.name, SpeedMultiplier));
            Assert.Equal(100f, FieldOfView, 0);
            EngineHost.SetButton("Fire", false);
            EngineHost.Run(1f);
            Assert.Equal("PistolZoom", pistol.Data.name);
            Assert.Equal(50f, FieldOfView, 0);

            EngineHost.SetButton("AltFire", false);
            EngineHost.Run(1f);
            Assert.Equal(("Pistol", 1f), (pistol.Data.name, SpeedMultiplier));
            Assert.Equal(100f, FieldOfView, 0);
            AssertNoExceptions();
        }

        /// <summary>Loads the level and draws the launcher, its rocket flying at the given speed.</summary>
        Transform DrawLauncher(float speed = 20f)
        {
            Load(() => Set(((List<WeaponData>)Level.Get(Slot(Level.Launcher), "m_WeaponDataList"))[0].ProjectileData, "m_Speed", speed));
            m_Weapons.WeaponSlotDict[Level.Launcher].Unlock();
            TapKey(KeyCode.Alpha2);
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.04f);
            EngineHost.SetButton("Fire", false);
            return GameObject.Find("Pool [Launcher_Rocket]").transform;
        }

        [Fact]
        public void TheLauncherShootsRocketsFromItsPoolThatFlyAlongTheAimAndExplodeOnContact()
        {
            m_EnemyAt = new Vector3(18f, 0f, 18f);
            var pool = DrawLauncher();
            var rocket = pool.GetComponentsInChildren<Projectile>().Single();
            Assert.Equal((5, 3), (pool.childCount, Active.BulletsInMagazine));
            Vector3 start = rocket.transform.position;
            Assert.Equal(Active.transform.position + Active.transform.forward, start);
            EngineHost.Run(0.5f);
            Assert.True(start + Vector3.forward * 10f == rocket.transform.position);

            // It meets the wall, shows its impact and hole there, explodes and goes back to its pool.
            EngineHost.Run(0.5f);
            Assert.False(rocket.gameObject.activeSelf);
            Assert.Equal(pool, rocket.transform.parent);
            Assert.True(Object.FindObjectOfType<Explosion>().transform.position.z > 19f);
            Assert.Equal((1, 1), (Shown("ImpactDefault"), Shown("BulletHole")));
            AssertNoExceptions();
        }

        /// <summary>
        /// A rocket hits the hitbox it touches with the weapon's damage (the enemy close, a little
        /// aside, so its body hitbox is touched before its body); one that touches nothing goes
        /// back to its pool at the end of its lifetime, exploding there.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ARocketHitsTheHitboxItTouchesOrExplodesAtTheEndOfItsLifetime(bool enemyAhead)
        {
            m_EnemyAt = enemyAhead ? new Vector3(-0.3f, 0f, 5f) : new Vector3(18f, 0f, 18f);
            var rocket = DrawLauncher(enemyAhead ? 5f : 1f).GetComponentsInChildren<Projectile>().Single();
            var hits = new List<DamageInfo>();
            Enemy.FightLogic.DamageTakenEvent += hits.Add;
            EngineHost.Run(2.9f);
            Assert.Equal(!enemyAhead, rocket.gameObject.activeSelf);
            if (enemyAhead)
            {
                // The explosion hurts it afterwards.
                Assert.Equal(("Body", 40f), (hits[0].VictimHitbox.name, hits[0].DamageData.BaseDamage));
                Assert.Same(FPSPlayerController.Instance.FightLogic, hits[0].Attacker);
                Assert.True(hits.Count > 1);
            }
            else
            {
                EngineHost.Run(0.2f);
                Assert.False(rocket.gameObject.activeSelf);
                Assert.Equal(4.4f, Object.FindObjectOfType<Explosion>().transform.position.z, 1);
                Assert.Empty(hits);
            }
            AssertNoExceptions();
        }

        [Fact]
        public void PickingUpAWeaponUnlocksAndDrawsItOnceAndAmmoFillsItsPoolUpToTheMaximum()
        {
            Load();
            Assert.True(m_Weapons.PickupWeapon(Level.Launcher));
            Assert.Equal(Level.Launcher, Active.WeaponType);
            Assert.False(m_Weapons.PickupWeapon(Level.Launcher));

            // By weapon type into the rockets' pool (one left beside the launcher's four).
            Assert.True(m_Weapons.PickupAmmo(Level.Launcher, 3));
            Assert.Equal(4, m_Rockets.CurrentAmount);
            Assert.True(m_Weapons.PickupAmmo(Level.Bullets, 500));
            Assert.Equal(200, m_Bullets.CurrentAmount);
            Assert.False(m_Weapons.PickupAmmo(Level.Bullets, 1));
            AssertNoExceptions();
        }

        /// <summary>D6: the launcher's pickup on the level, touched by the player.</summary>
        [Fact]
        public void TheWeaponPickupGivesTheLauncherAndItsRockets()
        {
            Load();
            var pickup = Object.FindObjectsOfType<Pickup>().Single(p => p.BaseData is WeaponPickupData);
            FPSCharacterController.Instance.transform.position = Level.WeaponPickupPosition + Vector3.up * 0.4f;
            EngineHost.Run(0.1f);
            Assert.True(pickup == null);
            Assert.Equal(Level.Launcher, Active.WeaponType);
            Assert.Equal((4, 6), (Active.BulletsInMagazine, m_Rockets.CurrentAmount));
            AssertNoExceptions();
        }
    }
}
