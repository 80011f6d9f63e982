using System.Collections.Generic;
using System.Linq;
using FPS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E4: the console, and its give command joined to WeaponController.</summary>
    public class ConsoleTests : EngineTest
    {
        FPSConsole m_Console;
        RectTransform m_Panel;
        InputField m_Field;
        EventSystem m_EventSystem;
        AmmoPool m_AmmoPool;
        WeaponSlot m_WeaponSlot;

        /// <summary>
        /// The console on its canvas, and a WeaponController with one ammo pool. The weapon slot
        /// (locked) is handed to the controller once it is awake: a slot's Init instantiates its
        /// weapon onto the player's weapon root, which only the level's rig has.
        /// </summary>
        void Build()
        {
            var root = Rig.Root();
            m_EventSystem = Child(root, "EventSystem").AddComponent<EventSystem>();
            var canvas = Child(root, "Console").AddComponent<Canvas>();
            m_Panel = Child(canvas.gameObject, "Panel").AddComponent<RectTransform>();
            m_Panel.sizeDelta = new Vector2(800f, 200f);
            m_Field = Child(m_Panel.gameObject, "Field").AddComponent<InputField>();
            m_Console = Add<FPSConsole>(canvas.gameObject, ("m_PanelTransform", m_Panel), ("m_Canvas", canvas),
                ("m_GameInfoText", Rig.Text(m_Panel.gameObject, "Info")), ("m_ConsoleText", Rig.Text(m_Panel.gameObject, "Lines")),
                ("m_ConsoleInputField", m_Field));

            m_AmmoPool = Asset<AmmoPool>("Bullets", ("m_AmmoType", Asset<AmmoType>("Bullets")), ("m_AmountStart", 5), ("m_AmountMax", 50));
            var weaponController = Add<WeaponController>(Child(root, "WeaponController"),
                ("m_StartingWeapon", Asset<WeaponType>("Pistol")), ("m_AmmoPoolList", new List<AmmoPool> { m_AmmoPool }));
            root.SetActive(true);
            m_WeaponSlot = Asset<WeaponSlot>("Launcher");
            Set(weaponController, "m_WeaponSlotList", new List<WeaponSlot> { m_WeaponSlot });
            EngineHost.Step();
        }

        void Press(KeyCode key)
        {
            EngineHost.SetKey(key, true);
            EngineHost.Step();
            EngineHost.SetKey(key, false);
            EngineHost.Step();
        }

        /// <summary>The host writes what is typed into the focused field; Return runs it.</summary>
        void Enter(string line)
        {
            Assert.True(m_Field.isFocused);
            m_Field.text = line;
            Press(KeyCode.Return);
        }

        string Lines => m_Console.m_ConsoleText.text;

        [Fact]
        public void SlashSlidesTheConsoleInFocusedAndReturnRunsTheLineKeepingTheLastTen()
        {
            Build();
            EngineHost.Run(0.2f);
            Assert.Equal(new Vector2(0f, 200f), m_Panel.anchoredPosition);
            Assert.False(m_Field.isFocused);

            Press(KeyCode.Slash);
            EngineHost.Run(0.2f);
            Assert.Equal(Vector2.zero, m_Panel.anchoredPosition);

            Enter("hello");
            Assert.Equal("hello", Lines);
            Assert.Equal("", m_Field.text);
            Enter("clear");
            Assert.Equal("", Lines);

            for (int i = 1; i <= 12; i++) Enter("line " + i);
            Assert.Equal(string.Join("\n", new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }.Select(i => "line " + i)), Lines);

            Press(KeyCode.Slash);
            EngineHost.Run(0.2f);
            Assert.Equal(new Vector2(0f, 200f), m_Panel.anchoredPosition);
            Assert.Null(m_EventSystem.currentSelectedGameObject);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData("give", "what do you want?", false, false)]
        [InlineData("give ammo", "here's your ammo", true, false)]
        [InlineData("give weapons", "here are your tools", false, true)]
        [InlineData("GIVE ALL", "puny human", true, true)]
        [InlineData("give cake", "Unknown command: give cake", false, false)]
        public void GiveAnswersAndRefillsAmmoOrUnlocksWeapons(string line, string answer, bool ammoRefilled, bool weaponsUnlocked)
        {
            Build();
            Press(KeyCode.Slash);

            Enter(line);

            Assert.Equal(line + "\n" + answer, Lines);
            Assert.Equal(ammoRefilled ? 50 : 5, m_AmmoPool.CurrentAmount);
            Assert.Equal(weaponsUnlocked, m_WeaponSlot.IsUnlocked);
            AssertNoExceptions();
        }
    }
}
