/*
 * Drives the loaded example level through two end-to-end sessions. One holds fire at the enemy
 * that spawns ahead of the player and checks its health and the ammo. The other feeds a scripted
 * input session to Program.Main through standard input, then checks the printed panel texts, the
 * applied settings and the error stream.
 */
using Console = System.Console;
using System.IO;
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
            // Reserve and magazine are counted together, so the check after firing holds whether
            // rounds leave the magazine or a reload draws on the reserve.
            int ammo = bullets.CurrentAmount + pistol.BulletsInMagazine;
            Assert.Equal(Level.Pistol, pistol.WeaponType);
            Assert.Equal(enemy.FightLogic.Data.HealthMax, enemy.FightLogic.Health);

            EngineHost.SetButton("Fire", true);
            EngineHost.Run(2f);

            Assert.True(enemy.FightLogic.Health < enemy.FightLogic.Data.HealthMax);
            Assert.True(bullets.CurrentAmount + pistol.BulletsInMagazine < ammo);
            AssertNoExceptions();
        }

        [Fact]
        public void ASessionClicksThroughThePauseAndOptionsPanelsAndSetsTheSettings()
        {
            // The console streams are swapped for string writers around Program.Main and put back
            // afterwards, so later tests print to the real console again.
            TextWriter stdout = Console.Out, stderr = Console.Error;
            var output = new StringWriter();
            var errors = new StringWriter();
            // The second BackButton click comes after the options panel has already closed, and
            // that click produces the single error line checked below.
            Console.SetIn(new StringReader("wait 0.5\ntap Menu\nwait 0.1\nclick OptionsButton\nwait 0.5\nset FOVSlider 90\n"
                + "set HeadTiltToggle off\nwait 0.1\nclick BackButton\nwait 0.5\nclick BackButton\nclick ResumeButton\nwait 0.1"));
            Console.SetOut(output);
            Console.SetError(errors);
            Program.Main();
            Console.SetOut(stdout);
            Console.SetError(stderr);

            // The options' texts are printed once the panel fades in, after the pause panel's.
            string printed = output.ToString();
            Assert.True(printed.IndexOf("[BackButton] Back") > printed.IndexOf("[PauseTitle] Paused"), printed);
            Assert.Contains("[FOVSlider] 90", printed);
            Assert.Contains("[HeadTiltToggle] off", printed);
            Assert.Equal(90f, FPSCameraController.Instance.FieldOfView);
            Assert.False(FPSCharacterController.Instance.CharacterAnimations.m_CameraTiltingEnabled);
            Assert.False(GameController.Instance.m_GamePaused);
            // The hidden panel's Back button cannot be clicked.
            Assert.Equal("no button to click: BackButton", errors.ToString().Trim());
            AssertNoExceptions();
        }
    }
}
