using System;
using Example;
using FPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PickupTests : PlayerRigTest
    {
        [Fact]
        public void PickupGivesWhatItsDataSaysAndDisappears()
        {
            var medkit = Place(Data<HealthPickupData>("Health", ("m_HealthPickupType", Level.Asset<HealthPickupType>("Small"))), Vector3.zero);
            var key = Level.Asset<ItemType>("Key");
            var keyPickup = Place(Data<ItemPickupData>("Item", ("m_ItemType", key)), new Vector3(0f, 0f, 5f));
            Activate();
            Assert.Equal(0, m_Rig.Map.ItemsEnd);

            Touch(Vector3.zero, () => m_Rig.FightLogic.Health = 60f);
            Assert.Equal(85f, m_Rig.FightLogic.Health);
            Assert.True(medkit == null);
            Assert.Equal("<color=#fff>Small medkit / +25 Health</color>", m_Rig.GameLogText.text);
            Assert.True(m_Rig.Character.GetComponentInChildren<FPSCameraController>().m_CFXBlendPickup.Amount > 0.1f);
            Touch(new Vector3(0f, 0f, 5f));

            Assert.True(keyPickup == null);
            Assert.True(m_Rig.Player.ItemInventory.HasItem(key));
            Assert.EndsWith("<color=#fff>You picked up a key</color>", m_Rig.GameLogText.text);
            Assert.Equal(100, m_Rig.Map.ItemsEnd);
            AssertNoExceptions();
        }

        /// <summary>A pickup is taken (its value added, its line logged, gone) or, when full, refused and left.</summary>
        [Theory]
        [InlineData("Health", true, "Health is already full")]
        [InlineData("Armor", false, "Armor shard / +25 Armor")]
        [InlineData("Armor", true, "Armor is already full")]
        [InlineData("Ammo", false, "Box of bullets / +10")]
        [InlineData("Ammo", true, "Ammo is already full")]
        public void PickupIsTakenOrRefusedWhenFull(string kind, bool full, string line)
        {
            PickupData data = kind == "Health" ? Data<HealthPickupData>(kind, ("m_HealthPickupType", Level.Asset<HealthPickupType>("Small")))
                : kind == "Armor" ? Data<ArmorPickupData>(kind, ("m_ArmorPickupType", Level.Asset<ArmorPickupType>("Small")))
                : Data<AmmoPickupData>(kind, ("m_AmmoPickupType", Level.Asset<AmmoPickupType>("Small")), ("m_AmmoType", m_Rig.Bullets));
            var pickup = Place(data, Vector3.zero);
            Func<float> value = kind == "Health" ? () => m_Rig.FightLogic.Health : kind == "Armor" ? () => m_Rig.FightLogic.Armor
                : () => m_Rig.Ammo.CurrentAmount;

            Touch(Vector3.zero, () =>
            {
                m_Rig.FightLogic.Armor = full ? 100f : 50f;
                if (full) m_Rig.Ammo.AddAmmoMax();
            });

            Assert.Equal(full ? kind == "Ammo" ? 50f : 100f : kind == "Ammo" ? 30f : 75f, value());
            Assert.Equal(full, pickup != null);
            Assert.Equal("<color=#fff>" + line + "</color>", m_Rig.GameLogText.text);
            AssertNoExceptions();
        }
    }
}
