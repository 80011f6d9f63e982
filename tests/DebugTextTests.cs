/*
 * These tests check the debug displays that write state into a TextMesh each frame, covering fight
 * logic health and armor and a trigger's triggered and locked flags. They also check that the
 * enemy debug text removes its own object when enabled. Finally, they check that the state icon
 * shows the sprite for its own enemy's state and ignores other enemies. Runs of 0.04 seconds give
 * the per-frame updates time to write the text.
 */
using System.Collections.Generic;
using Example;
using FPS;
using QUARILOR.TriggerSystem;
using UnityEngine;
using Xunit;
using static Tests.Enemies;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>C8: the debug texts over fight logic, enemy and trigger, and the enemy state icon.</summary>
    public class DebugTextTests : EngineTest
    {
        [Fact]
        public void FightLogicDebugShowsHealthAndArmorEachFrame()
        {
            var root = Root();
            var body = Body(root, "Body", Vector3.zero, FightData(100, 50, 0.5f));
            // Rich text starts off here, and the debug component must turn it on for its color
            // tags to work.
            var text = Add<TextMesh>(body.gameObject, ("m_RichText", false));
            Add<FightLogicDebug>(body.gameObject, ("m_FightLogic", body));
            root.SetActive(true);
            EngineHost.Run(0.04f);

            Assert.True(text.richText);
            Assert.Equal("<color=#0F0>100</color>\n<color=#00F>50</color>\n", text.text);

            // With absorption 0.5, a 30-point hit splits into 15 to health and 15 to armor, giving
            // 85 and 35.
            FightLogicHelper.Attack(body, Damage(30));
            EngineHost.Run(0.04f);
            Assert.Equal("<color=#0F0>85</color>\n<color=#00F>35</color>\n", text.text);
            AssertNoExceptions();
        }

        [Fact]
        public void TriggerDebugTextColoursTheTriggerAndLockState()
        {
            var root = Root();
            var triggerObject = Level.Make("Trigger", root.transform);
            Add<BoxCollider>(triggerObject);
            var trigger = Add<Trigger>(triggerObject, ("m_IsTriggered", true));
            var text = Add<TextMesh>(triggerObject);
            Add<TriggerDebugText>(triggerObject, ("m_Trigger", trigger));
            root.SetActive(true);
            EngineHost.Run(0.04f);

            Assert.Equal("<color=#0f0>m_IsTriggered: True</color> <color=#fff>m_IsLocked: False</color>", text.text);

            // Locking changes only the color tag of the lock line, and the triggered line keeps
            // its tag.
            trigger.SetLocked(true);
            EngineHost.Run(0.04f);
            Assert.Equal("<color=#0f0>m_IsTriggered: True</color> <color=#ff0>m_IsLocked: True</color>", text.text);
            AssertNoExceptions();
        }

        [Fact]
        public void EnemyDebugTextDestroysItselfOnEnable()
        {
            var root = Root();
            var enemy = Enemy(root, "Enemy", Vector3.zero);
            var textObject = Level.Child(enemy.gameObject, "DebugText", new Vector3(0f, 2.5f, 0f));
            Add<TextMesh>(textObject);
            Add<EnemyDebugText>(textObject, ("m_Enemy", enemy));
            root.SetActive(true);

            EngineHost.Step();

            // The whole text object is gone while its enemy remains, since the component destroys
            // its own object on enable.
            Assert.True(textObject == null);
            Assert.False(enemy == null);
            AssertNoExceptions();
        }

        [Fact]
        public void EnemyStateIconFollowsTheStateOfItsOwnEnemy()
        {
            var root = Root();
            var attacker = Body(root, "Attacker", new Vector3(0f, 1f, 10f), FightData(100, 0, 0f));
            var enemy = Enemy(root, "Enemy", Vector3.zero);
            // A second enemy checks that the icon ignores state changes on enemies other than its
            // own.
            var other = Enemy(root, "Other", new Vector3(5f, 0f, 0f));
            var icon = Level.Child(enemy.gameObject, "StateIcon", new Vector3(0f, 2.5f, 0f));
            var sprites = new List<Sprite> { new Sprite { name = "icon_Engaging" }, new Sprite { name = "icon_Dead" } };
            var renderer = Add<SpriteRenderer>(icon);
            Add<EnemyStateIconDrawer>(icon, ("m_Enemy", enemy), ("m_SpriteRenderer", renderer), ("m_Sprites", sprites));
            root.SetActive(true);
            EngineHost.Step();

            // Damage from an attacker makes an enemy engage it.
            FightLogicHelper.Attack(attacker, enemy.FightLogic, Damage(10));
            Assert.Equal(EnemyState.Engaging, enemy.State);
            Assert.Same(sprites[0], renderer.sprite);

            // The other enemy dies, but the icon keeps the engaging sprite of its own enemy.
            FightLogicHelper.Attack(attacker, other.FightLogic, Damage(200));
            Assert.Equal(EnemyState.Dead, other.State);
            Assert.Same(sprites[0], renderer.sprite);

            // Killing its own enemy switches the icon to the second sprite.
            FightLogicHelper.Attack(attacker, enemy.FightLogic, Damage(200));
            Assert.Same(sprites[1], renderer.sprite);
            AssertNoExceptions();
        }
    }
}
