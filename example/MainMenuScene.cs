/*
 * Builds the main menu scene: an intro prompt, a hidden main menu, settings and leaderboard
 * panels, and a Menu object whose MenuController and ButtonManager drive them. Each opening
 * button's lambda pairs showing its panel with a controller call. The panel's own Back or Cancel
 * button undoes both and reselects the button that opened it. ButtonManager gets the intro, the
 * menu, the version data and the intro tween, and its OnInitialise event shows the logo.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// "MainMenu": the intro, the main menu with its buttons, the settings panel and the leaderboard.
/// </summary>
internal static class MainMenuScene
{
    public static void Build()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvas = new GameObject("MenuCanvas").transform;
        var intro = Child("Intro", canvas);
        Label("PressStart", intro, "Press UISubmit");
        var versionLabel = Label("VersionLabel", canvas);
        // The main menu, settings and leaderboard panels start inactive, so only the intro and the
        // version label show at load.
        var mainMenu = Child("MainMenu", canvas, active: false);
        var logo = Add<Image>("Logo", mainMenu);
        var buttons = Child("Buttons", mainMenu);
        var settingsPanel = Child("SettingsPanel", canvas, active: false);
        var leaderboardPanel = Child("LeaderboardPanel", canvas, active: false);

        var menu = new GameObject("Menu");
        var controller = menu.AddComponent<MenuController>();
        var buttonManager = menu.AddComponent<ButtonManager>();

        // The SFX slider is built before the Settings button because that button's action selects
        // it, which puts navigation on the first setting.
        var sfxSlider = Slider("SFXSlider", settingsPanel);
        var play = Button("Play", buttons, buttonManager.PlayGame);
        var settings = Button("Settings", buttons, () =>
        {
            settingsPanel.gameObject.SetActive(true);
            controller.SwitchToSettings();
            EventSystem.current.SetSelectedGameObject(sfxSlider.gameObject);
        });
        var leaderboard = Button("Leaderboard", buttons, () =>
        {
            leaderboardPanel.gameObject.SetActive(true);
            controller.HideLogo();
        });
        Button("Quit", buttons, buttonManager.QuitGame);

        EngineHost.Set(controller, "_uiMove", Blank("menu_move"));
        EngineHost.Set(controller, "_gameLogo", logo);
        controller.MENUBUTTON = play;

        // The intro tween slides the buttons up from 300 below their place to rest over 0.5, then
        // calls controller.EndIntro.
        var introTween = mainMenu.gameObject.AddComponent<TweenGroup>();
        introTween.TweenInstructions = new[]
        {
            new TweenGroup.TweenAction
            {
                TargetObject = buttons, StartValueVector = new Vector3(0f, -300f, 0f), EndValueVector = Vector3.zero,
                TweenTarget = TweenGroup.ETweenTarget.LocalPosition, Duration = 0.5f, OnTweenComplete = Event(controller.EndIntro)
            }
        };
        EngineHost.Set(buttonManager, "_introObject", intro.gameObject);
        EngineHost.Set(buttonManager, "_mainMenuObject", mainMenu.gameObject);
        // VersionData.json is read from the application's base directory on every build of this
        // scene and wrapped in a TextAsset.
        EngineHost.Set(buttonManager, "_versionData", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "VersionData.json"))));
        EngineHost.Set(buttonManager, "_versionLabel", versionLabel);
        EngineHost.Set(buttonManager, "_introTweenGroup", introTween);
        ((UnityEvent)EngineHost.Get(buttonManager, "OnInitialise")).AddListener(controller.ShowLogo);

        BuildSettings(settingsPanel, sfxSlider, controller, settings);

        var leaderboardUI = leaderboardPanel.gameObject.AddComponent<LeaderboardUI>();
        EngineHost.Set(leaderboardUI, "_leaderboardText", Label("LeaderboardText", leaderboardPanel));
        // Back hides the panel, shows the logo that the Leaderboard button hid, and returns
        // selection to that button.
        Button("Back", leaderboardPanel, () =>
        {
            leaderboardPanel.gameObject.SetActive(false);
            controller.ShowLogo();
            controller.EventSelectButton(leaderboard);
        });
    }

    /// <summary>
    /// Wires the settings controls into GameSettingsUI. The SFX slider is passed in because it was
    /// already built for the Settings button.
    /// </summary>
    private static void BuildSettings(Transform panel, Slider sfxSlider, MenuController controller, Button settings)
    {
        var settingsUI = panel.gameObject.AddComponent<GameSettingsUI>();
        // The resolution control is a plain Selectable with a label child, and GameSettingsUI
        // receives both.
        var resolution = Add<Selectable>("Resolution", panel);
        EngineHost.Set(settingsUI, "_sfxSlider", sfxSlider);
        EngineHost.Set(settingsUI, "_musicSlider", Slider("MusicSlider", panel));
        EngineHost.Set(settingsUI, "_windowedToggle", Add<Toggle>("WindowedToggle", panel));
        EngineHost.Set(settingsUI, "_resolutionMask", resolution.gameObject);
        EngineHost.Set(settingsUI, "_resolutionLabel", Label("ResolutionLabel", resolution.transform));
        EngineHost.Set(settingsUI, "_applyButton", Button("Apply", panel, settingsUI.ApplySettings));
        EngineHost.Set(settingsUI, "_revertButton", Button("Revert", panel, settingsUI.RevertSettings));
        // Cancel first calls settingsUI.ExitMenu, then hides the panel, moves the controller back
        // to the main menu and reselects Settings.
        EngineHost.Set(settingsUI, "_cancelButton", Button("Cancel", panel, settingsUI.ExitMenu, () =>
        {
            panel.gameObject.SetActive(false);
            controller.SettingsToMainMenu();
            controller.EventSelectButton(settings);
        }));
    }
}
