using Example;
using FPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void HoldingFireAtTheSpawnedEnemyHurtsItAndSpendsAmmo()
        {
            Level.Load();
            // The pistol is drawn after a second, when the enemy spawns ahead of the player.
            EngineHost.Run(1.5f);
            Enemy enemy = Object.FindObjectOfType<Enemy>();
            Weapon pistol = WeaponController.Instance.ActiveWeapon;
            AmmoPool bullets = WeaponController.Instance.AmmoPoolDict[Level.Bullets];
            int ammo = bullets.CurrentAmount + pistol.BulletsInMagazine;
            Assert.Equal(Level.Pistol, pistol.WeaponType);
            Assert.Equal(enemy.FightLogic.Data.HealthMax, enemy.FightLogic.Health);

            EngineHost.SetButton("Fire", true);
            EngineHost.Run(2f);

            Assert.True(enemy.FightLogic.Health < enemy.FightLogic.Data.HealthMax);
            Assert.True(bullets.CurrentAmount + pistol.BulletsInMagazine < ammo);
            AssertNoExceptions();
        }
    }
}
