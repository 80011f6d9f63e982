using System.Collections.Generic;
using FPS;
using QUARILOR.InputSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E3: the player's HUD and the fight logic bars.</summary>
    public class HudTests : EngineTest
    {
        FPSPlayerHUDUI m_HUD;
        Text m_Health, m_Armor, m_Ammo, m_Items;
        Image m_HealthImage, m_ArmorImage, m_AmmoImage, m_Heat, m_Crosshair;
        RectTransform m_CrosshairRect;

        FPSPlayerHUDUI HUD(GameObject root)
        {
            var canvas = Child(root, "HUD");
            m_Health = Rig.Text(canvas, "Health");
            m_Armor = Rig.Text(canvas, "Armor");
            m_Ammo = Rig.Text(canvas, "Ammo");
            m_Items = Rig.Text(canvas, "Items");
            m_HealthImage = Child(canvas, "HealthIcon").AddComponent<Image>();
            m_ArmorImage = Child(canvas, "ArmorIcon").AddComponent<Image>();
            m_AmmoImage = Child(canvas, "AmmoIcon").AddComponent<Image>();
            m_Heat = Child(canvas, "Heat").AddComponent<Image>();
            var crosshair = Child(canvas, "Crosshair");
            m_CrosshairRect = crosshair.AddComponent<RectTransform>();
            m_Crosshair = crosshair.AddComponent<Image>();
            return m_HUD = Add<FPSPlayerHUDUI>(canvas, ("m_HealthText", m_Health), ("m_HealthImage", m_HealthImage),
                ("m_ArmorText", m_Armor), ("m_ArmorImage", m_ArmorImage), ("m_AmmoText", m_Ammo), ("m_AmmoImage", m_AmmoImage),
                ("m_WeaponHeat", m_Heat), ("m_ItemsText", m_Items), ("m_CrosshairRect", m_CrosshairRect), ("m_CrosshairImage", m_Crosshair),
                ("m_DefaultCrosshair", Asset<CrosshairData>("Default", ("m_Sprite", new Sprite()))));
        }

        static GameObject WeaponPrefab(WeaponType type, WeaponData data)
        {
            var prefab = Prefab(type.name);
            var flash = Child(prefab, "Flash");
            var model = Child(prefab, "Model");
            var animator = model.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
            var fields = new List<(string, object)>
            {
                ("m_WeaponType", type), ("m_WeaponDataList", new List<WeaponData> { data }), ("m_Model", model), ("m_ModelAnimator", animator),
                ("m_MuzzleFlash", flash.AddComponent<MuzzleFlash>()),
            };
            foreach (var source in new[] { "m_AudioSource", "m_AudioShoot", "m_AudioReload", "m_AudioCock", "m_AudioEmpty", "m_AudioWarmup", "m_AudioCooldown", "m_AudioSwitchWeaponMode" })
            {
                var audio = prefab.AddComponent<AudioSource>();
                audio.playOnAwake = false;
                fields.Add((source, audio));
            }
            Add<Weapon>(prefab, fields.ToArray());
            return prefab;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HUDShowsAmmoHeatAndTheWeaponsCrosshairPulsingOnEachShot(bool weaponCrosshair)
        {
            var bullets = Asset<AmmoType>("Bullets");
            var pool = Asset<AmmoPool>("Bullets", ("m_AmmoType", bullets), ("m_AmountStart", 30), ("m_AmountMax", 100), ("m_Sprite", new Sprite()));
            var crosshair = Asset<CrosshairData>("Dot", ("m_Sprite", new Sprite()), ("m_Size", 0.5f));
            var data = Asset<WeaponData>("PistolData", ("m_AmmoType", bullets), ("m_MagazineSize", 10), ("m_HeatPerShot", 0.5f),
                ("m_HeatCooldownDelay", 5f), ("m_HeatCooldownTime", 1f), ("m_BulletsPerShot", 1), ("m_AmmoConsumptionPerShot", 1),
                ("m_Firerate", 2f), ("m_HitscanRange", 50f), ("m_Crosshair", weaponCrosshair ? crosshair : null),
                ("m_SpreadMin", new WeaponSpread()), ("m_SpreadMax", new WeaponSpread()), ("m_SpreadAdd", new WeaponSpread()));
            var pistol = Asset<WeaponType>("Pistol");
            var slot = Asset<WeaponSlot>("PistolSlot", ("m_WeaponPrefab", WeaponPrefab(pistol, data).GetComponent<Weapon>()), ("m_KeyCode", KeyCode.Alpha1));
            var root = Rig.Root();
            Rig.Input(root, InputActionType.Fire);
            Rig.Player(root);
            Rig.Game(root);
            Rig.UI(root);
            Rig.Controllers(root, pistol, new List<WeaponSlot> { slot }, new List<AmmoPool> { pool });
            HUD(root);
            root.SetActive(true);
            EngineHost.Run(1.2f);

            Assert.Equal("30", m_Ammo.text);
            Assert.Same(pool.Sprite, m_AmmoImage.sprite);
            Assert.Same(weaponCrosshair ? crosshair.Sprite : ((CrosshairData)Get(m_HUD, "m_DefaultCrosshair")).Sprite, m_Crosshair.sprite);
            Assert.Equal(0f, m_Heat.fillAmount);

            EngineHost.SetButton("Fire", true);
            EngineHost.Run(0.06f);
            EngineHost.SetButton("Fire", false);
            EngineHost.Step();
            Assert.Equal("29", m_Ammo.text);
            Assert.InRange(m_CrosshairRect.sizeDelta.x, 70f, 75f);
            Assert.InRange(m_Heat.fillAmount, 0.01f, 0.2f);
            EngineHost.Run(1f);
            Assert.InRange(m_CrosshairRect.sizeDelta.x, 50f, 50.5f);
            Assert.InRange(m_Heat.fillAmount, 0.45f, 0.5f);
            AssertNoExceptions();
        }
    
        [Theory]
        [InlineData(20.5f, "20", 255, 0, 0, 100.5f, "100", false)]
        [InlineData(25.5f, "25", 255, 235, 4, 50f, "50", true)]
        [InlineData(100f, "100", 255, 255, 255, 100f, "100", true)]
        [InlineData(150.9f, "150", 0, 255, 0, 0f, "0", true)]
        public void HUDShowsHealthAndArmorFlooredInTheirColoursAndOneLinePerHeldItem(float health, string healthText, int r, int g, int b, float armor, string armorText, bool armorWhite)
        {
            var root = Rig.Root();
            Rig.Input(root);
            var player = Rig.Player(root);
            Rig.Game(root);
            Rig.UI(root);
            Rig.Controllers(root, Asset<WeaponType>("Fists"), new List<WeaponSlot>(), new List<AmmoPool>());
            HUD(root);
            var bars = Child(root, "Bars");
            var fightLogicUI = Add<FightLogicUI>(bars, ("m_HitPoints", Rig.Text(bars, "HitPoints")), ("m_FightLogic", player.FightLogic),
                ("m_ImageHealth", Child(bars, "HealthBar").AddComponent<Image>()), ("m_ImageArmor", Child(bars, "ArmorBar").AddComponent<Image>()));
            root.SetActive(true);
            EngineHost.Step();
            var keyCard = Asset<ItemType>("KeyCard");
            foreach (var item in new[] { keyCard, Asset<ItemType>("HealthRegen"), keyCard })
            {
                var data = Asset<ItemPickupData>("Pickup", ("m_ItemType", item));
                player.PickupItem(data);
                FPS.Events.EventManager.PickupEvents._ItemPickupEvent(data);
            }

            player.FightLogic.Health = health;
            player.FightLogic.Armor = armor;
            EngineHost.Step();

            Assert.Equal((healthText, armorText), (m_Health.text, m_Armor.text));
            Color healthColour = new Color(r / 255f, g / 255f, b / 255f);
            Assert.True(m_Health.color == healthColour && m_HealthImage.color == healthColour, m_Health.color.ToString());
            Color armorColour = armorWhite ? Color.white : Color.blue;
            Assert.True(m_Armor.color == armorColour && m_ArmorImage.color == armorColour);
            Assert.Equal("Key card\nHealth regeneration\n", m_Items.text);
            Assert.Equal(Mathf.RoundToInt(health).ToString(), fightLogicUI.m_HitPoints.text);
            Assert.Equal((health / 200f, armor / 200f), (fightLogicUI.m_ImageHealth.fillAmount, fightLogicUI.m_ImageArmor.fillAmount));
            Assert.Equal(0f, m_Heat.fillAmount);
            AssertNoExceptions();
        }
    }
}
