/*
 * Covers the level's placed pickups. Each test loads the level, sets the player's stats, and moves
 * the player onto a pickup position. It then checks the stat change, whether the pickup object was
 * destroyed, and the last game log line. GameLogText reaches the log panel's text through two
 * private fields.
 */
using System;
using FPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>The level's pickups, touched by moving the player onto them.</summary>
    public class PickupTests : EngineTest
    {
        static Text GameLogText => (Text)Get(Get(UIController.Instance, "m_GameLogUI"), "m_Text");

        [Fact]
        public void PickupGivesWhatItsDataSaysAndDisappears()
        {
            LoadLevel();
            GameObject medkit = GameObject.Find("HealthPickup"), key = GameObject.Find("ItemPickup");
            var map = MapController.Instance;
            // ItemsEnd starts at 0 and reads 100 once the key has been taken.
            Assert.Equal(0, map.ItemsEnd);

            PlayerFightLogic.Health = 60f;
            MoveTo(HealthPickupPosition);
            // The mega health takes health past 100: 60 + 100 gives 160.
            Assert.Equal(160f, PlayerFightLogic.Health);
            // A destroyed Unity object compares equal to null, so this checks the pickup is gone.
            Assert.True(medkit == null);
            Assert.Equal("<color=#fff>Mega health / +100 Health</color>", GameLogText.text);
            // The pickup camera effect has begun blending in.
            Assert.True(FPSCameraController.Instance.m_CFXBlendPickup.Amount > 0.1f);
            MoveTo(ItemPickupPosition);

            Assert.True(key == null);
            Assert.True(FPSPlayerController.Instance.ItemInventory.HasItem(Key));
            // EndsWith is used because the medkit line is still in the log above this one.
            Assert.EndsWith("<color=#fff>You picked up a key</color>", GameLogText.text);
            Assert.Equal(100, map.ItemsEnd);
            AssertNoExceptions();
        }

        /// <summary>A pickup is taken (its value added, its line logged, gone) or, when full, refused and left.</summary>
        [Theory]
        [InlineData("Health", true, "Health is already full")]
        [InlineData("Armor", false, "Armor shard / +25 Armor")]
        [InlineData("Armor", true, "Armor is already full")]
        [InlineData("Ammo", false, "Box of bullets / +12")]
        [InlineData("Ammo", true, "Ammo is already full")]
        public void PickupIsTakenOrRefusedWhenFull(string kind, bool full, string line)
        {
            LoadLevel();
            var fightLogic = PlayerFightLogic;
            var ammo = WeaponController.Instance.AmmoPoolDict[Bullets];
            var pickup = GameObject.Find(kind + "Pickup");
            // This picks which reading to compare, so one test body serves health, armor and ammo.
            Func<float> value = kind == "Health" ? () => fightLogic.Health : kind == "Armor" ? () => fightLogic.Armor : () => ammo.CurrentAmount;
            // Full health is the overcharge the mega health fills up to.
            fightLogic.Health = 200f;
            // Armor at 100 counts as full. At 50, a 25-point shard fits.
            fightLogic.Armor = full ? 100f : 50f;
            if (full) ammo.AddAmmoMax();
            float before = value();

            MoveTo(kind == "Health" ? HealthPickupPosition : kind == "Armor" ? ArmorPickupPosition : AmmoPickupPosition);

            // When not full, armor goes from 50 to 75 and ammo rises by 12. When refused, the
            // value is unchanged, including health held at 200.
            Assert.Equal(full ? before : before + (kind == "Ammo" ? 12f : 25f), value());
            // A refused pickup stays in the scene.
            Assert.Equal(full, pickup != null);
            Assert.Equal("<color=#fff>" + line + "</color>", GameLogText.text);
            AssertNoExceptions();
        }
    }
}
