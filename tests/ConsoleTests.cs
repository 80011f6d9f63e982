/*
 * Drives the level's console through key presses and its focused input field. Build loads the
 * level and reads the console's panel and input field from private fields. Enter first checks that
 * the field has focus, then writes a line and presses Return. The first test covers the panel
 * sliding in and out, echoing, clear and the ten-line limit. The theory checks each form of give
 * against WeaponController's bullet pool and launcher slot.
 */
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

        /// <summary>The level's console.</summary>
        void Build()
        {
            LoadLevel();
            m_Console = FPSConsole.Instance;
            m_Panel = (RectTransform)Get(m_Console, "m_PanelTransform");
            m_Field = (InputField)Get(m_Console, "m_ConsoleInputField");
        }

        /// <summary>The host writes what is typed into the focused field; Return runs it.</summary>
        void Enter(string line)
        {
            // Typing only reaches the focused field, so an unfocused console fails here instead of
            // silently dropping the line.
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
            // Closed, the panel sits 300 up after 0.2 s, and the field is not focused.
            Assert.Equal(new Vector2(0f, 300f), m_Panel.anchoredPosition);
            Assert.False(m_Field.isFocused);

            Press(KeyCode.Slash);
            EngineHost.Run(0.2f);
            // Slash opens the console: after 0.2 s the panel is at zero, and the first Enter
            // confirms that the field is focused.
            Assert.Equal(Vector2.zero, m_Panel.anchoredPosition);

            Enter("hello");
            Assert.Equal("hello", Lines);
            // Running a line echoes it and empties the field, and clear empties the output.
            Assert.Equal("", m_Field.text);
            Enter("clear");
            Assert.Equal("", Lines);

            for (int i = 1; i <= 12; i++) Enter("line " + i);
            Assert.Equal(string.Join("\n", new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }.Select(i => "line " + i)), Lines);

            Press(KeyCode.Slash);
            EngineHost.Run(0.2f);
            Assert.Equal(new Vector2(0f, 300f), m_Panel.anchoredPosition);
            // Closing the console also clears the event system's selection.
            Assert.Null(EventSystem.current.currentSelectedGameObject);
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
            var bullets = WeaponController.Instance.AmmoPoolDict[Bullets];
            int ammo = bullets.CurrentAmount;
            Press(KeyCode.Slash);

            Enter(line);

            // The output is the line as typed followed by the answer, for example "GIVE ALL" then
            // "puny human". The command itself matches without regard to case.
            Assert.Equal(line + "\n" + answer, Lines);
            // Give ammo refills the bullets to AmountMax, give weapons unlocks the launcher, and
            // give all does both. A bare give and an unknown word change neither.
            Assert.Equal(ammoRefilled ? bullets.AmountMax : ammo, bullets.CurrentAmount);
            Assert.Equal(weaponsUnlocked, WeaponController.Instance.WeaponSlotDict[Launcher].IsUnlocked);
            AssertNoExceptions();
        }
    }
}
