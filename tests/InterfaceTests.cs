/*
 * Drives the UI of a loaded level. It covers panels faded through UICanvasFader and shown or
 * hidden by id via UIEventHandler or UIBase, and the pause, dead and end panels tied to
 * GameController's pause state. It also covers the restart, exit and quit buttons, timed screen
 * messages and tutorial text, and the game and debug logs. Each test loads the level, adds any
 * extra objects, and calls UIController methods or presses input. It then advances time with
 * EngineHost and reads alphas, active flags or text. Private fields are read and written by name
 * through Get and Set.
 */
using System.Collections.Generic;
using FPS;
using FPS.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E2 panels and buttons, E1 messages and log.</summary>
    public class InterfaceTests : EngineTest
    {
        /// <summary>
        /// Reads the group's alpha, the value the faders animate. In these assertions 1 means shown
        /// and 0 means hidden.
        /// </summary>
        static float Alpha(UICanvasFader fader) => fader.GetComponent<CanvasGroup>().alpha;

        /// <summary>A panel: a canvas group faded by UICanvasFader, shown and hidden by id through UIEventHandler.</summary>
        static UICanvasFader Panel(GameObject parent, string id)
        {
            // The CanvasGroup added here is the one Alpha reads. The handler's m_ID is the id that
            // ShowUI and HideUI match against.
            var panel = Child(parent, id);
            panel.AddComponent<CanvasGroup>();
            var fader = panel.AddComponent<UICanvasFader>();
            Add<FPS.FPSUI.UIEventHandler>(panel, ("m_ID", id));
            return fader;
        }

        [Fact]
        public void ShowUIAndHideUIFadeThePanelOfTheirIdOrEveryPanel()
        {
            LoadLevel();
            var ui = UIController.Instance;
            var panels = Root("Panels");
            // Passing false parents the panels under the controller's canvas without keeping their
            // world position, and this happens before they are activated.
            panels.transform.SetParent(ui.m_Canvas.transform, false);
            var options = Panel(panels, "options");
            var map = Panel(panels, "map");
            panels.SetActive(true);

            // ShowUI("options") shows only that id, giving (1, 0). ShowUI() with no id shows every
            // panel, giving (1, 1). HideUI("map") hides only map, giving (1, 0). HideUI() hides
            // all, giving (0, 0). Each 0.5 s run lets the fade reach its end value.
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

        [Fact]
        public void UIBaseShowsOnAShowUIForItsIdOrEveryPanel()
        {
            LoadLevel();
            var panels = Root("Panels");
            // Unlike Panel, no CanvasGroup is added here; Alpha still reads one from each fader's
            // object.
            UICanvasFader help = Add<UICanvasFader>(Child(panels, "Help")), codex = Add<UICanvasFader>(Child(panels, "Codex"));
            Add<FPS.FPSUI.UIBase>(help.gameObject, ("m_ID", "help"), ("m_CanvasFader", help));
            Add<FPS.FPSUI.UIBase>(codex.gameObject, ("m_ID", "codex"), ("m_CanvasFader", codex));
            panels.SetActive(true);

            UIController.Instance.ShowUI("help");
            EngineHost.Run(0.5f);
            Assert.Equal((1f, 0f), (Alpha(help), Alpha(codex)));
            // This ShowUI has no id, so codex, which stayed hidden after the first call, must now
            // reach full alpha.
            UIController.Instance.ShowUI();
            EngineHost.Run(0.5f);

            Assert.Equal(1f, Alpha(codex));
            AssertNoExceptions();
        }

        [Fact]
        public void PauseFollowsTheMenuButtonUntilTheMapEndShowsItsPanel()
        {
            LoadLevel();
            var ui = UIController.Instance;
            var game = GameController.Instance;
            var pauseUI = (GameObject)Get(ui, "m_PauseUI");
            var endingUI = (GameObject)Get(ui, "m_EndUI");

            // Holding Menu for one frame both pauses the game and opens the pause panel.
            EngineHost.SetButton("Menu", true);
            EngineHost.Step();
            Assert.True(pauseUI.activeSelf && game.m_GamePaused);

            // _Resume closes the panel and unpauses at once, with no frame in between.
            ui._Resume();
            Assert.False(pauseUI.activeSelf || game.m_GamePaused);

            // The end-of-map event pauses again, but shows the end panel in place of the pause
            // panel. The asserts follow with no step, so this happens within the event call.
            EventManager.GameEvents._EndMapEvent();

            Assert.True(endingUI.activeSelf && game.m_GamePaused);
            Assert.False(pauseUI.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void RestartExitAndQuitButtonsGoThroughGameController()
        {
            var builds = new List<string>();
            LoadLevel();
            // Each registered builder records the scene a load asked for. Restart must rebuild the
            // level scene and exit must build the main scene, in that order.
            EngineHost.RegisterScene(SCENE_NAME, () => { builds.Add("Level"); Build(); });
            EngineHost.RegisterScene(FPSSceneManager.MAIN_SCENE_NAME, () => { builds.Add("Main"); Build(); });

            // _Restart and _Exit each get a step for their scene load to run. _Quit is checked
            // only through QuitRequested.
            UIController.Instance._Restart();
            EngineHost.Step();
            UIController.Instance._Exit();
            EngineHost.Step();
            UIController.Instance._Quit();

            Assert.Equal(new[] { "Level", "Main" }, builds);
            Assert.True(EngineHost.QuitRequested);
            AssertNoExceptions();
        }
    
        [Fact]
        public void ThePanelsRestartExitAndQuitButtonsReloadTheLevelLoadTheMainSceneAndQuit()
        {
            var results = new List<string>();
            Load();
            System.Action pause = () => Press("Menu"), die = () => FightLogicHelper.Attack(PlayerFightLogic, new DamageData(500f)),
                end = EventManager.GameEvents._EndMapEvent;
            // Each tuple pairs the action that opens a panel with one button on it. Menu opens the
            // pause panel, a 500 damage hit opens the dead panel, and the end-map event opens the
            // end panel. Every panel is tried with its restart, exit and quit buttons.
            foreach (var (show, button) in new[] { (pause, "RestartButton"), (pause, "ExitButton"), (pause, "QuitButton"), (die, "DeadRestartButton"),
                (die, "DeadExitButton"), (die, "DeadQuitButton"), (end, "EndRestartButton"), (end, "EndExitButton"), (end, "EndQuitButton") })
            {
                // Reloading the level each round gives every button a fresh scene.
                EngineHost.LoadScene(SCENE_NAME);
                // The controller is captured before the click. If a scene load destroys it, the
                // captured reference compares equal to null, which marks that a load happened.
                var game = GameController.Instance;
                show();
                EngineHost.Step();
                // The button is found by object name among active buttons and fired through its
                // onClick event.
                System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == button).onClick.Invoke();
                EngineHost.Step();
                // Each round records Quit when quitting was asked, the active scene's name when a
                // load replaced the controller, or an empty string when neither happened.
                results.Add(EngineHost.QuitRequested ? "Quit" : game == null ? SceneManager.GetActiveScene().name : "");
                // The flag is cleared so one round's quit does not show up in the next round's
                // result.
                EngineHost.QuitRequested = false;
            }

            Assert.Equal(new[] { "Level", "Main", "Quit", "Level", "Main", "Quit", "Level", "Main", "Quit" }, results);
            AssertNoExceptions();
        }

        static float TextAlpha(UnityEngine.UI.Text text) => text.color.a;

        [Fact]
        public void ScreenMessageFadesInAndHidesAfterItsDurationAndTheTutorialFollowsItsCalls()
        {
            LoadLevel();
            var ui = UIController.Instance;

            // For a 4 s message the text is at full alpha after 0.5 s and still at full alpha at
            // 3.9 s. By 4.4 s it is at 0, so the hide begins once the duration has passed.
            ui.ScreenMessage("Secret area discovered", 4f);
            EngineHost.Run(0.5f);
            Assert.Equal("Secret area discovered", ui.m_TextMessage.text);
            Assert.Equal(1f, TextAlpha(ui.m_TextMessage));
            EngineHost.Run(3.4f);
            Assert.Equal(1f, TextAlpha(ui.m_TextMessage));
            EngineHost.Run(0.5f);
            Assert.Equal(0f, TextAlpha(ui.m_TextMessage));

            // Unlike the message, the tutorial stays at full alpha past its 5 s argument (checked
            // at 6.5 s) and fades only when HideTutorial is called.
            ui.ShowTutorial("Press Jump twice", 5f);
            EngineHost.Run(0.5f);
            Assert.Equal("Press Jump twice", ui.m_TutorialText.text);
            Assert.Equal(1f, Alpha(ui.m_TutorialFader));
            EngineHost.Run(6f);
            Assert.Equal(1f, Alpha(ui.m_TutorialFader));
            ui.HideTutorial();
            EngineHost.Run(0.5f);
            Assert.Equal(0f, Alpha(ui.m_TutorialFader));

            // A new UITextFader pointed at the tutorial text sets the text colour's alpha to 0
            // within one frame of activation.
            Add<UITextFader>(Root("Fader"), ("m_TextField", ui.m_TutorialText)).gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal(0f, TextAlpha(ui.m_TutorialText));
            AssertNoExceptions();
        }

        [Fact]
        public void GameLogLinesReachGameLogUIWhileTheLogIsShownAndOnlyTheLastStay()
        {
            LoadLevel();
            var gameLog = Object.FindObjectOfType<GameLog>();
            var gameLogUI = (GameLogUI)Get(UIController.Instance, "m_GameLogUI");
            // A cap of three lines lets the later check see the oldest line drop out.
            Set(gameLogUI, "m_MaxLines", 3);
            var lines = (UnityEngine.UI.Text)Get(gameLogUI, "m_Text");

            var medkit = Asset<HealthPickupData>("Medkit", ("m_HealthPickupType", Asset<HealthPickupType>("Small")), ("m_Value", 25));
            // The pickup line is built from the pickup type's name, the value and the stat name,
            // wrapped in a white colour tag.
            EventManager.PickupEvents._HealhPickupEvent(medkit);
            Assert.Equal("<color=#fff>Small medkit / +25 Health</color>", lines.text);

            // With the cap at 3 the medkit line is gone. GameLogAdd passes its text through as
            // given, while GameLog.Log wraps strings and numbers alike in the white tag. The
            // GameLogAdd call flagged true does not reach this panel.
            UIController.GameLogAdd("two");
            UIController.GameLogAdd("debug", true);
            GameLog.Log("three");
            GameLog.Log(4);
            Assert.Equal("two\n<color=#fff>three</color>\n<color=#fff>4</color>", lines.text);

            // With m_ShowLog off, GameLog lines are not forwarded to the panel.
            gameLog.m_ShowLog = false;
            GameLog.Log("hidden");
            Assert.DoesNotContain("hidden", lines.text);
            AssertNoExceptions();
        }

        [Fact]
        public void DebugLinesReachDebugLogUIWhileTheDebugLogIsShownAndTheLabelsKeepEveryLine()
        {
            LoadLevel();
            var debugLines = (UnityEngine.UI.Text)Get(Get(UIController.Instance, "m_DebugLogUI"), "m_Text");

            // The first Menu press, made while the debug log is hidden, leaves the panel empty.
            // The second press, made after enabling it, resumes the game and logs ResumeGame.
            Press("Menu");
            Assert.Equal("", debugLines.text);
            Object.FindObjectOfType<GameLog>().m_ShowDebugLog = true;
            Press("Menu");
            GameLog.DebugLogWarning("low ammo");

            Assert.Equal("<color=#fff>ResumeGame</color>\n<color=#aa0>low ammo</color>", debugLines.text);
            // The label holds the same lines as the panel text, with a leading newline.
            Assert.Equal("\n" + debugLines.text, UIController.Instance.m_GameLogDebugLabel.text);
            AssertNoExceptions();
        }
    }
}
