using System.Collections.Generic;
using FPS;
using FPS.Events;
using QUARILOR.InputSystem;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E2 panels and buttons, E1 messages and log.</summary>
    public class InterfaceTests : EngineTest
    {
        static float Alpha(UICanvasFader fader) => fader.GetComponent<CanvasGroup>().alpha;

        static DamageData Damage(float amount) => Set(new DamageData(), "m_BaseDamage", amount);

        [Fact]
        public void ShowUIAndHideUIFadeThePanelOfTheirIdOrEveryPanel()
        {
            var root = Rig.Root();
            Rig.Input(root);
            Rig.Player(root);
            Rig.Game(root);
            var ui = Rig.UI(root);
            var options = Rig.Panel(ui.m_Canvas, "options");
            var map = Rig.Panel(ui.m_Canvas, "map");
            root.SetActive(true);

            ui.ShowUI("options");
            EngineHost.Run(0.5f);
            Assert.Equal((1f, 0f), (Alpha(options), Alpha(map)));

            ui.ShowUI();
            EngineHost.Run(0.5f);
            Assert.Equal((1f, 1f), (Alpha(options), Alpha(map)));

            ui.HideUI("map");
            EngineHost.Run(0.5f);
            Assert.Equal((1f, 0f), (Alpha(options), Alpha(map)));

            ui.HideUI();
            EngineHost.Run(0.5f);
            Assert.Equal((0f, 0f), (Alpha(options), Alpha(map)));
            AssertNoExceptions();
        }

        [Theory]
        [InlineData("death")]
        [InlineData("end")]
        public void PauseFollowsTheMenuButtonUntilDeathOrTheMapEndShowTheirPanel(string ending)
        {
            var root = Rig.Root();
            Rig.Input(root, InputActionType.Menu);
            var player = Rig.Player(root);
            var game = Rig.Game(root);
            var ui = Rig.UI(root);
            root.SetActive(true);
            var pauseUI = (GameObject)Get(ui, "m_PauseUI");
            var endingUI = (GameObject)Get(ui, ending == "death" ? "m_DeadUI" : "m_EndUI");
            // _Resume reads the cached instance, which FPSControllers.Awake fills in the level.
            Assert.Same(game, GameController.Instance);
            EngineHost.Step();

            EngineHost.SetButton("Menu", true);
            EngineHost.Step();
            Assert.True(pauseUI.activeSelf && game.m_GamePaused);

            ui._Resume();
            Assert.False(pauseUI.activeSelf || game.m_GamePaused);

            if (ending == "death") FightLogicHelper.Attack(player.FightLogic, Damage(1000));
            else EventManager.GameEvents._EndMapEvent();

            Assert.True(endingUI.activeSelf && game.m_GamePaused);
            Assert.False(pauseUI.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void RestartExitAndQuitButtonsGoThroughGameController()
        {
            var builds = new List<string>();
            UIController ui = null;
            void Build(string scene)
            {
                builds.Add(scene);
                var root = Rig.Root();
                Rig.Input(root);
                Rig.Player(root);
                Rig.Game(root);
                ui = Rig.UI(root);
                root.SetActive(true);
            }
            EngineHost.RegisterScene("Level", () => Build("Level"));
            EngineHost.RegisterScene(FPSSceneManager.MAIN_SCENE_NAME, () => Build("Main"));
            EngineHost.LoadScene("Level");

            ui._Restart();
            EngineHost.Step();
            ui._Exit();
            EngineHost.Step();
            ui._Quit();

            Assert.Equal(new[] { "Level", "Level", "Main" }, builds);
            Assert.True(EngineHost.QuitRequested);
            AssertNoExceptions();
        }
    
        static float TextAlpha(UnityEngine.UI.Text text) => text.color.a;

        [Fact]
        public void ScreenMessageFadesInAndHidesThreeSecondsLaterAndTheTutorialFollowsItsCalls()
        {
            var root = Rig.Root();
            Rig.Input(root);
            Rig.Player(root);
            Rig.Game(root);
            var ui = Rig.UI(root);
            root.SetActive(true);
            EngineHost.Step();

            ui.ScreenMessage("Secret area discovered");
            EngineHost.Run(0.5f);
            Assert.Equal("Secret area discovered", ui.m_TextMessage.text);
            Assert.Equal(1f, TextAlpha(ui.m_TextMessage));
            EngineHost.Run(2.4f);
            Assert.Equal(1f, TextAlpha(ui.m_TextMessage));
            EngineHost.Run(0.5f);
            Assert.Equal(0f, TextAlpha(ui.m_TextMessage));

            ui.ShowTutorial("Press Jump twice", 5f);
            EngineHost.Run(0.5f);
            Assert.Equal("Press Jump twice", ui.m_TutorialText.text);
            Assert.Equal(1f, Alpha(ui.m_TutorialFader));
            EngineHost.Run(6f);
            Assert.Equal(1f, Alpha(ui.m_TutorialFader));
            ui.HideTutorial();
            EngineHost.Run(0.5f);
            Assert.Equal(0f, Alpha(ui.m_TutorialFader));
            AssertNoExceptions();
        }

        [Fact]
        public void GameLogLinesReachGameLogUIWhileTheLogIsShownAndOnlyTheLastStay()
        {
            var root = Rig.Root();
            Rig.Input(root);
            Rig.Player(root);
            Rig.Game(root);
            var ui = Rig.UI(root);
            var gameLog = Add<GameLog>(Child(root, "GameLog"));
            Child(root, "GameLogEvents").AddComponent<FPS.Log.GameLogEventHandler>();
            var gameLogUI = (GameLogUI)Get(ui, "m_GameLogUI");
            Set(gameLogUI, "m_MaxLines", 3);
            var lines = (UnityEngine.UI.Text)Get(gameLogUI, "m_Text");
            root.SetActive(true);
            EngineHost.Step();

            var medkit = Asset<HealthPickupData>("Medkit", ("m_HealthPickupType", Asset<HealthPickupType>("Small")), ("m_Value", 25));
            EventManager.PickupEvents._HealhPickupEvent(medkit);
            Assert.Equal("<color=#fff>Small medkit / +25 Health</color>", lines.text);

            UIController.GameLogAdd("two");
            UIController.GameLogAdd("debug", true);
            GameLog.Log("three");
            GameLog.Log(4);
            Assert.Equal("two\n<color=#fff>three</color>\n<color=#fff>4</color>", lines.text);

            gameLog.m_ShowLog = false;
            GameLog.Log("hidden");
            Assert.DoesNotContain("hidden", lines.text);
            AssertNoExceptions();
        }
    }
}
