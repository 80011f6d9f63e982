using Example;
using FPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemTests : PlayerRigTest
    {
        /// <summary>An item type whose handler prefab carries the given data.</summary>
        static ItemType Item<TData, THandler>(string name, params (string field, object value)[] fields)
            where TData : ItemData where THandler : ItemHandler
        {
            var data = Level.Asset<TData>(name, fields);
            var handler = Level.Add<THandler>(Level.Prefab(name + "Handler"), ("m_Data", data), ("m_ItemData", data));
            return Level.Asset<ItemType>(name, ("m_Handler", handler));
        }

        static ItemPickupData Picked(ItemType item) => Data<ItemPickupData>("Item", ("m_ItemType", item));

        [Fact]
        public void PickedItemIsHeldListedAndRunsItsHandlerForItsLifetime()
        {
            var regen = Item<HealthRegenItemData, HealthRegenItemHandler>("HealthRegen", ("m_RegenSpeed", 20f), ("m_Lifetime", 2f));
            Place(Picked(regen), Vector3.zero);

            Touch(Vector3.zero, () => m_Rig.FightLogic.Health = 90f);
            EngineHost.Run(1f);
            Assert.True(m_Rig.Player.ItemInventory.HasItem(regen));
            Assert.Equal(1, m_Rig.Player.ItemInventory.ItemDict[regen]);
            Assert.Equal("Health regeneration\n", m_Rig.ItemsText.text);
            Assert.Equal(105f, m_Rig.FightLogic.Health, 0);
            Assert.NotNull(m_Rig.Player.GetComponentInChildren<HealthRegenItemHandler>());
            EngineHost.Run(2f);

            Assert.Equal(115f, m_Rig.FightLogic.Health, 0);
            Assert.Null(m_Rig.Player.GetComponentInChildren<HealthRegenItemHandler>());
            Assert.True(m_Rig.Player.ItemInventory.HasItem(regen));
            AssertNoExceptions();
        }

        [Fact]
        public void ArmorRegenHalvesAboveMaxAmplifierSetsAndRestoresTheMultiplierAndWaitingItemsDoNothing()
        {
            Activate();
            m_Rig.FightLogic.Armor = 90f;
            float health = m_Rig.FightLogic.Health - 10f;
            m_Rig.FightLogic.Health = health;

            m_Rig.Player.PickupItem(Picked(Item<ArmorRegenItemData, ArmorRegenItemHandler>("ArmorRegen", ("m_RegenSpeed", 20f), ("m_Lifetime", 1f))));
            m_Rig.Player.PickupItem(Picked(Item<DamageAmplifierItemData, DamageAmplifierItemHandler>("DamageAmplifier",
                ("m_DamageMultiplier", 4f), ("m_Lifetime", 1f))));
            m_Rig.Player.PickupItem(Picked(Item<HealthRegenItemData, HealthRegenItemHandler>("HealthRegen", ("m_RegenSpeed", 20f),
                ("m_Lifetime", 1f), ("m_AutoActivate", false))));
            EngineHost.Run(0.5f);
            Assert.Equal(4f, m_Rig.Weapons.DamageMultiplier);
            EngineHost.Run(1f);

            Assert.Equal(105f, m_Rig.FightLogic.Armor, 0);
            Assert.Equal(1f, m_Rig.Weapons.DamageMultiplier);
            Assert.Equal(health, m_Rig.FightLogic.Health);
            AssertNoExceptions();
        }
    }
}
