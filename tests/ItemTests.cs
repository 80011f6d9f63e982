/*
 * Checks held items. Item builds an item data asset, a handler prefab carrying that data, and an
 * ItemType pointing at the handler; Picked wraps a type in pickup data. Tests either walk the
 * player onto the level's item pickup or call PickupItem directly. They then run time and read the
 * inventory, HUD text, health, armor and the weapon damage multiplier, both while handlers are
 * alive and after their lifetime ends.
 */
using FPS;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    public class ItemTests : EngineTest
    {
        /// <summary>An item type whose handler prefab carries the given data.</summary>
        static ItemType Item<TData, THandler>(string name, params (string field, object value)[] fields)
            where TData : ItemData where THandler : ItemHandler
        {
            var data = Asset<TData>(name, fields);
            // Both handler data fields are set to the same data asset.
            var handler = Add<THandler>(Prefab(name + "Handler"), ("m_Data", data), ("m_ItemData", data));
            // The returned type reaches its handler only through m_Handler, which points at the
            // prefab's component.
            return Asset<ItemType>(name, ("m_Handler", handler));
        }

        static ItemPickupData Picked(ItemType item) => Asset<ItemPickupData>(item.name + "Pickup", ("m_ItemType", item));

        [Fact]
        public void PickedItemIsHeldListedAndRunsItsHandlerForItsLifetime()
        {
            var regen = Item<HealthRegenItemData, HealthRegenItemHandler>("HealthRegen", ("m_RegenSpeed", 20f), ("m_Lifetime", 2f));
            LoadLevel();
            // The level's item pickup, holding the item.
            Set(GameObject.Find("ItemPickup").GetComponent<Pickup>(), "m_Data", Picked(regen));
            var player = FPSPlayerController.Instance;
            // Health starts at 90 and is checked twice: at 105 one second after the pickup, and at
            // 115 once the handler is gone.
            player.FightLogic.Health = 90f;

            MoveTo(ItemPickupPosition);
            EngineHost.Run(1f);
            Assert.True(player.ItemInventory.HasItem(regen));
            // ItemDict counts copies per type, and one pickup gives 1.
            Assert.Equal(1, player.ItemInventory.ItemDict[regen]);
            // The HUD lists each held item by its display name followed by a newline.
            Assert.Equal("Health regeneration\n", ((UnityEngine.UI.Text)Get(Object.FindObjectOfType<FPSPlayerHUDUI>(), "m_ItemsText")).text);
            Assert.Equal(105f, player.FightLogic.Health, 0);
            Assert.NotNull(player.GetComponentInChildren<HealthRegenItemHandler>());
            EngineHost.Run(2f);

            Assert.Equal(115f, player.FightLogic.Health, 0);
            // After the 2 s lifetime the handler object is removed, but the item stays in the
            // inventory.
            Assert.Null(player.GetComponentInChildren<HealthRegenItemHandler>());
            Assert.True(player.ItemInventory.HasItem(regen));
            AssertNoExceptions();
        }

        [Fact]
        public void ArmorRegenHalvesAboveMaxAmplifierSetsAndRestoresTheMultiplierAndWaitingItemsDoNothing()
        {
            LoadLevel();
            var player = FPSPlayerController.Instance;
            player.FightLogic.Armor = 90f;
            float health = player.FightLogic.Health - 10f;
            player.FightLogic.Health = health;

            // Three pickups are made in a row: armor regeneration at 20 for 1 s, a 4× damage
            // amplifier for 1 s, and a health regeneration with m_AutoActivate off.
            player.PickupItem(Picked(Item<ArmorRegenItemData, ArmorRegenItemHandler>("ArmorRegen", ("m_RegenSpeed", 20f), ("m_Lifetime", 1f))));
            player.PickupItem(Picked(Item<DamageAmplifierItemData, DamageAmplifierItemHandler>("DamageAmplifier",
                ("m_DamageMultiplier", 4f), ("m_Lifetime", 1f))));
            player.PickupItem(Picked(Item<HealthRegenItemData, HealthRegenItemHandler>("HealthRegen", ("m_RegenSpeed", 20f),
                ("m_Lifetime", 1f), ("m_AutoActivate", false))));
            EngineHost.Run(0.5f);
            // While the amplifier lives, its multiplier is applied on WeaponController. Once it
            // expires, the multiplier reads 1 again.
            Assert.Equal(4f, WeaponController.Instance.DamageMultiplier);
            EngineHost.Run(1f);

            // Armor ends at 105 from 90. Health is unchanged because the health item with
            // m_AutoActivate off never ran.
            Assert.Equal(105f, player.FightLogic.Armor, 0);
            Assert.Equal(1f, WeaponController.Instance.DamageMultiplier);
            Assert.Equal(health, player.FightLogic.Health);
            AssertNoExceptions();
        }
    }
}
