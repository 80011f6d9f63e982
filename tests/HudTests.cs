/*
 * Checks what the player's HUD and a fight logic bar display on the loaded level. Private HUD
 * fields are read by name through the HUD helper. Load has to run first, because it sets the HUD
 * under test. One test fires a single pistol shot and follows the ammo text, the crosshair pulse
 * and the heat bar over time. The other sets health and armor directly and compares the texts,
 * their colours, the held-items list and the bar fills.
 */
using FPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E3: the player's HUD and the fight logic bars.</summary>
    public class HudTests : EngineTest
    {
        /// <summary>
        /// Set by Load. Every HUD read depends on it.
        /// </summary>
        FPSPlayerHUDUI m_HUD;

        /// <summary>
        /// Reads a private HUD field by name and casts it to the expected type.
        /// </summary>
        T HUD<T>(string field) => (T)Get(m_HUD, field);

        void Load()
        {
            LoadLevel();
            m_HUD = Object.FindObjectOfType<FPSPlayerHUDUI>();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HUDShowsAmmoHeatAndTheWeaponsCrosshairPulsingOnEachShot(bool weaponCrosshair)
        {
            Load();
            var controller = WeaponController.Instance;
            // Pistol, Bullets and Launcher come from the static import of Level.
            var pistol = controller.WeaponSlotDict[Pistol].Weapon;
            var pool = controller.AmmoPoolDict[Bullets];
            var crosshair = weaponCrosshair ? controller.WeaponSlotDict[Launcher].Weapon.Data.Crosshair : null;
            // 75 and 50 are the crosshair's resting widths: 75 with the launcher's crosshair, 50
            // with the HUD's default one.
            float size = weaponCrosshair ? 75f : 50f;
            // Each shot adds 0.5 heat. The 5 second cooldown delay stops the heat from dropping
            // while the test is running.
            Data(pistol.Data, ("m_Crosshair", crosshair), ("m_HeatPerShot", 0.5f), ("m_HeatCooldownDelay", 5f));
            EngineHost.Run(1.2f);
            // The ammo shown is the pool's ammo plus the rounds in the magazine.
            int ammo = pool.CurrentAmount + pistol.BulletsInMagazine;

            Assert.Equal(ammo.ToString(), HUD<Text>("m_AmmoText").text);
            Assert.Same(pool.Sprite, HUD<Image>("m_AmmoImage").sprite);
            Assert.Same((crosshair ?? HUD<CrosshairData>("m_DefaultCrosshair")).Sprite, HUD<Image>("m_CrosshairImage").sprite);
            Assert.Equal(0f, m_HUD.m_WeaponHeat.fillAmount);

            EngineHost.SetButton("Fire", true);
            // Holding Fire for 0.06 seconds fires exactly one shot, taking the count down by one.
            EngineHost.Run(0.06f);
            EngineHost.SetButton("Fire", false);
            EngineHost.Step();
            Assert.Equal((ammo - 1).ToString(), HUD<Text>("m_AmmoText").text);
            // Right after the shot, the crosshair widens to 1.4–1.5 times its resting width, then
            // settles back within half a unit a second later.
            Assert.InRange(HUD<RectTransform>("m_CrosshairRect").sizeDelta.x, 1.4f * size, 1.5f * size);
            // The heat bar rises gradually toward the shot's 0.5: it is barely filled at first and
            // between 0.45 and 0.5 a second later.
            Assert.InRange(m_HUD.m_WeaponHeat.fillAmount, 0.01f, 0.2f);
            EngineHost.Run(1f);
            Assert.InRange(HUD<RectTransform>("m_CrosshairRect").sizeDelta.x, size, size + 0.5f);
            Assert.InRange(m_HUD.m_WeaponHeat.fillAmount, 0.45f, 0.5f);
            AssertNoExceptions();
        }
    
        [Theory]
        [InlineData(20.5f, "20", 255, 0, 0, 100.5f, "100", false)]
        [InlineData(25.5f, "25", 255, 235, 4, 50f, "50", true)]
        [InlineData(100f, "100", 255, 255, 255, 100f, "100", true)]
        [InlineData(150.9f, "150", 0, 255, 0, 0f, "0", true)]
        public void HUDShowsHealthAndArmorFlooredInTheirColoursAndOneLinePerHeldItem(float health, string healthShown, int r, int g, int b, float armor, string armorShown, bool armorWhite)
        {
            Load();
            var player = FPSPlayerController.Instance;
            var bars = Root("Bars");
            var fightLogicUI = Add<FightLogicUI>(bars, ("m_HitPoints", Add<Text>(Child(bars, "HitPoints"))), ("m_FightLogic", player.FightLogic),
                ("m_ImageHealth", Add<Image>(Child(bars, "HealthBar"))), ("m_ImageArmor", Add<Image>(Child(bars, "ArmorBar"))));
            bars.SetActive(true);
            EngineHost.Step();
            var keyCard = Asset<ItemType>("KeyCard");
            // The key card is picked up twice, yet the items text lists each type once, in pickup
            // order.
            foreach (var item in new[] { keyCard, Asset<ItemType>("HealthRegen"), keyCard })
            {
                var data = Asset<ItemPickupData>("Pickup", ("m_ItemType", item));
                player.PickupItem(data);
                // The test raises the pickup event itself after PickupItem.
                FPS.Events.EventManager.PickupEvents._ItemPickupEvent(data);
            }

            player.FightLogic.Health = health;
            player.FightLogic.Armor = armor;
            EngineHost.Step();

            Text healthText = HUD<Text>("m_HealthText"), armorText = HUD<Text>("m_ArmorText");
            Assert.Equal((healthShown, armorShown), (healthText.text, armorText.text));
            Color healthColour = new Color(r / 255f, g / 255f, b / 255f);
            Assert.True(healthText.color == healthColour && HUD<Image>("m_HealthImage").color == healthColour, healthText.color.ToString());
            Color armorColour = armorWhite ? Color.white : Color.blue;
            Assert.True(armorText.color == armorColour && HUD<Image>("m_ArmorImage").color == armorColour);
            Assert.Equal("Key card\nHealth regeneration\n", HUD<Text>("m_ItemsText").text);
            Assert.Equal(Mathf.RoundToInt(health).ToString(), fightLogicUI.m_HitPoints.text);
            // Current over max (100 each), the bars full beyond it.
            Assert.Equal((Mathf.Clamp01(health / 100f), Mathf.Clamp01(armor / 100f)), (fightLogicUI.m_ImageHealth.fillAmount, fightLogicUI.m_ImageArmor.fillAmount));
            // Nothing fired, so the heat bar stays empty.
            Assert.Equal(0f, m_HUD.m_WeaponHeat.fillAmount);
            AssertNoExceptions();
        }
    }
}
