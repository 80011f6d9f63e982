/*
 * Builds the UI objects: a "UI" canvas with message, tutorial, game logs and pause, dead, end and
 * options panels handed to a UIController; a "PlayerUI" HUD handed to FPSPlayerHUDUI and
 * FPSPlayerControllerUI; a console; and an EventSystem. Panel() makes each menu with UITextHandler
 * labels keyed to text entries. OnClick() then finds those labels by name and turns them into
 * buttons, so the names given to Panel and OnClick must match. BuildUI calls Controller(), so
 * BuildControllers must run first, and MakeUIAssets must run before it for the default crosshair.
 */
using FPS;
using FPS.FPSUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the player sees: the HUD, the screen message, tutorial text and game log with their
    /// faders, the pause, dead and end panels (texts from TextData.json) with their buttons, the
    /// options panel with the settings, and the console. The canvases are saved switched off; their
    /// controllers switch them on.
    /// </summary>
    public static partial class Level
    {
        /// <summary>
        /// The HUD's default crosshair, set by MakeUIAssets and read in BuildUI.
        /// </summary>
        static CrosshairData s_DefaultCrosshair;

        static void MakeUIAssets()
        {
            s_DefaultCrosshair = Asset<CrosshairData>("DefaultCrosshair", ("m_Sprite", new Sprite { name = "crosshair" }));
        }

        /// <summary>
        /// Every label and picture goes on the "UI" layer as a child of its parent; a label's text
        /// defaults to empty.
        /// </summary>
        static Text Label(GameObject parent, string name, string text = "")
            => Add<Text>(Child(parent, name, layer: Layer("UI")), ("m_Text", text));

        static Image Picture(GameObject parent, string name)
            => Add<Image>(Child(parent, name, layer: Layer("UI")));

        /// <summary>A panel, switched off, with a text per TextData key.</summary>
        static GameObject Panel(GameObject parent, string name, params (string name, string key)[] texts)
        {
            // The panel starts inactive; a caller that wants it on, such as OptionsPanel, switches
            // it back itself.
            var panel = Child(parent, name, layer: Layer("UI"));
            panel.SetActive(false);
            foreach (var (textName, key) in texts)
            {
                var label = Label(panel, textName);
                // Each label gets a UITextHandler with its key, e.g. ("ResumeButton", "resume")
                // gives a label named ResumeButton keyed "resume".
                Add<UITextHandler>(label.gameObject, ("m_TextField", label), ("m_Key", key));
            }
            return panel;
        }

        /// <summary>Makes a panel's text a button whose click calls the handler, as wired in the inspector.</summary>
        static void OnClick(GameObject panel, string name, UnityAction call)
            => Add<Button>(panel.transform.Find(name).gameObject).onClick.AddListener(call);

        /// <summary>
        /// The options panel: faded by its id, with the settings' seven controls (the FOV slider
        /// saved at the camera's 100) wired to their handlers, and a Back button that hides it.
        /// </summary>
        static void OptionsPanel(GameObject canvas, UIController ui)
        {
            int uiLayer = Layer("UI");
            // Made through Panel, so it starts inactive with a title label and a Back label.
            var options = Panel(canvas, "OptionsUI", ("OptionsTitle", "options"), ("BackButton", "back"));
            // The canvas group starts at alpha 0, so the panel is invisible until its fader raises
            // it.
            var fader = Add<UICanvasFader>(options, ("m_CanvasGroup", Add<CanvasGroup>(options, ("m_Alpha", 0f))));
            // Ties the panel to OPTIONS_UI_ID, the same id the Back button passes to HideUI.
            Add<UIEventHandler>(options, ("m_ID", UIController.OPTIONS_UI_ID), ("m_UICanvasFader", fader));
            // The FOV slider runs 60 to 120 and starts at 100, the main camera's field of view;
            // both volume sliders start at 1, the top of a Slider's default 0 to 1 range.
            var settings = Add<UISettings>(options,
                ("m_SliderFOV", Add<Slider>(Child(options, "FOVSlider", layer: uiLayer), ("m_MinValue", 60f), ("m_MaxValue", 120f), ("m_Value", 100f))),
                ("m_ToggleHeadBobbing", Add<Toggle>(Child(options, "HeadBobbingToggle", layer: uiLayer))),
                ("m_ToggleHeadTilt", Add<Toggle>(Child(options, "HeadTiltToggle", layer: uiLayer))),
                ("m_ToggleWeaponSway", Add<Toggle>(Child(options, "WeaponSwayToggle", layer: uiLayer))),
                ("m_ToggleWeaponLook", Add<Toggle>(Child(options, "WeaponLookToggle", layer: uiLayer))),
                ("m_SliderMusicVolume", Add<Slider>(Child(options, "MusicVolumeSlider", layer: uiLayer), ("m_Value", 1f))),
                ("m_SliderSFXVolume", Add<Slider>(Child(options, "SFXVolumeSlider", layer: uiLayer), ("m_Value", 1f))));
            // Each control's change event calls its UISettings handler; AddListener adds these at
            // runtime.
            settings.m_SliderFOV.onValueChanged.AddListener(settings._SetFieldOfView);
            settings.m_ToggleHeadBobbing.onValueChanged.AddListener(settings._SetHeadBobbingEnabled);
            settings.m_ToggleHeadTilt.onValueChanged.AddListener(settings._SetHeadTiltEnabled);
            settings.m_ToggleWeaponSway.onValueChanged.AddListener(settings._SetWeaponSwayEnabled);
            settings.m_ToggleWeaponLook.onValueChanged.AddListener(settings._SetWeaponLookEnabled);
            settings.m_SliderMusicVolume.onValueChanged.AddListener(settings._SetMusicVolume);
            settings.m_SliderSFXVolume.onValueChanged.AddListener(settings._SetSFXVolume);
            // Back hides the panel through the UIController by id rather than deactivating the
            // object.
            OnClick(options, "BackButton", () => ui.HideUI(UIController.OPTIONS_UI_ID));
            // Panel left it inactive; it is switched on here still at alpha 0, so only the fader
            // decides when it shows.
            options.SetActive(true);
        }

        static void BuildUI()
        {
            int uiLayer = Layer("UI");

            // Screen message, tutorial, game log and panels.
            var canvas = Make("UI", layer: uiLayer);
            // The main canvas is saved inactive and everything below is built under it while it is
            // off.
            canvas.SetActive(false);
            Add<Canvas>(canvas);
            var message = Label(canvas, "Message");
            var messageFader = Add<UITextFader>(message.gameObject, ("m_TextField", message));
            var tutorial = Child(canvas, "Tutorial", layer: uiLayer);
            // The tutorial fades as a whole through a canvas group starting at alpha 0, while the
            // message fades its single text field.
            var tutorialFader = Add<UICanvasFader>(tutorial, ("m_CanvasGroup", Add<CanvasGroup>(tutorial, ("m_Alpha", 0f))));
            var tutorialText = Label(tutorial, "TutorialText");
            var gameLog = Label(canvas, "GameLog");
            var debugLog = Label(canvas, "DebugLog");
            var pause = Panel(canvas, "PauseUI", ("PauseTitle", "paused"), ("ResumeButton", "resume"), ("OptionsButton", "options"),
                ("RestartButton", "restart"), ("ExitButton", "exit_map"), ("QuitButton", "quit"));
            var dead = Panel(canvas, "DeadUI", ("DeadTitle", "you_died"), ("DeadRestartButton", "restart"), ("DeadExitButton", "exit_map"),
                ("DeadQuitButton", "quit"));
            // Beside the buttons, the end panel holds secrets, kills and items labels; the MapInfo
            // label is added to it further down, for the HUD component.
            var end = Panel(canvas, "EndUI", ("EndTitle", "map_complete"), ("SecretsLabel", "secrets"), ("KillsLabel", "kills"),
                ("ItemsLabel", "items"), ("EndRestartButton", "restart"), ("EndExitButton", "exit_map"), ("EndQuitButton", "quit"));
            // The game log and debug log labels each get their own GameLogUI; the column array is
            // empty.
            var ui = Add<UIController>(Controller("UIController"), ("m_Canvas", canvas),
                ("m_TextMessage", message), ("m_MessageTextFader", messageFader),
                ("m_TutorialFader", tutorialFader), ("m_TutorialText", tutorialText),
                ("m_GameLogLabel", Label(canvas, "GameLogLabel")), ("m_GameLogDebugLabel", Label(canvas, "GameLogDebugLabel")),
                ("m_GameLogColumns", new Text[0]),
                ("m_GameLogUI", Add<GameLogUI>(gameLog.gameObject, ("m_Text", gameLog))),
                ("m_DebugLogUI", Add<GameLogUI>(debugLog.gameObject, ("m_Text", debugLog))),
                ("m_PauseUI", pause), ("m_DeadUI", dead), ("m_EndUI", end));
            // Only the pause panel has Resume and Options buttons.
            OnClick(pause, "ResumeButton", ui._Resume);
            OnClick(pause, "OptionsButton", ui.ShowOptionsUI);
            // The prefix names each panel's buttons: "" gives RestartButton on pause, "Dead" gives
            // DeadRestartButton, "End" gives EndRestartButton. Each name must match a label made
            // by Panel, since Transform.Find returns null for a missing child and .gameObject then
            // throws.
            foreach (var (menu, prefix) in new[] { (pause, ""), (dead, "Dead"), (end, "End") })
            {
                OnClick(menu, prefix + "RestartButton", ui._Restart);
                OnClick(menu, prefix + "ExitButton", ui._Exit);
                OnClick(menu, prefix + "QuitButton", ui._Quit);
            }
            // Built after the UIController exists, so the Back button can call it.
            OptionsPanel(canvas, ui);

            // The HUD.
            var playerUI = Make("PlayerUI", layer: uiLayer);
            var hud = Child(playerUI, "HUD", layer: uiLayer);
            // The HUD canvas is saved inactive; FPSPlayerControllerUI receives it as its canvas.
            hud.SetActive(false);
            Add<Canvas>(hud);
            var crosshair = Child(hud, "Crosshair", layer: uiLayer);
            // MapInfo is parented under the End panel, not the HUD, although FPSPlayerHUDUI holds
            // the reference.
            var hudUI = Add<FPSPlayerHUDUI>(hud, ("m_CrosshairRect", Add<RectTransform>(crosshair)), ("m_CrosshairImage", Add<Image>(crosshair)),
                ("m_DefaultCrosshair", s_DefaultCrosshair),
                ("m_HealthText", Label(hud, "Health")), ("m_HealthImage", Picture(hud, "HealthIcon")),
                ("m_ArmorText", Label(hud, "Armor")), ("m_ArmorImage", Picture(hud, "ArmorIcon")),
                ("m_AmmoText", Label(hud, "Ammo")), ("m_AmmoImage", Picture(hud, "AmmoIcon")),
                ("m_InfoText", Label(hud, "Info")), ("m_O2", Label(hud, "O2")), ("m_O2Value", Label(hud, "O2Value")),
                ("m_WeaponHeat", Picture(hud, "WeaponHeat")), ("m_MapInfo", Label(end, "MapInfo")), ("m_ItemsText", Label(hud, "Items")));
            Add<FPSPlayerControllerUI>(playerUI, ("m_HUDUI", hudUI), ("m_Canvas", hud));

            // The console ("/" slides it in; Return runs the typed command).
            var console = Make("Console", layer: uiLayer);
            var consoleCanvas = Child(console, "ConsoleCanvas", layer: uiLayer);
            // The console canvas is saved inactive; FPSConsole receives its Canvas component.
            consoleCanvas.SetActive(false);
            var panel = Child(consoleCanvas, "ConsolePanel", layer: uiLayer);
            // The sliding console panel is 800 by 300.
            var panelTransform = Add<RectTransform>(panel, ("m_SizeDelta", new Vector2(800f, 300f)));
            Add<FPSConsole>(console, ("m_PanelTransform", panelTransform), ("m_Canvas", Add<Canvas>(consoleCanvas)),
                ("m_GameInfoText", Label(panel, "ConsoleInfo")), ("m_ConsoleText", Label(panel, "ConsoleText")),
                ("m_ConsoleInputField", Add<InputField>(Child(panel, "ConsoleInput", layer: uiLayer))));

            // Unity UI buttons, sliders, toggles and input fields only receive input through an
            // EventSystem in the scene.
            Add<EventSystem>(Make("EventSystem", layer: uiLayer));
        }
    }
}
