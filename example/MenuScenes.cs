using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scenes 0, 3 and 4: the start menu, how to play and about.
/// </summary>
public static class MenuScenes
{
    public static void StartMenu()
    {
        StartMenuPauseManager manager = Node("StartMenuPauseManager").AddComponent<StartMenuPauseManager>();
        GameObject startPage = Node("startMenu", manager.transform);
        GameObject settingsPage = Node("settingsMenu", manager.transform);
        Set(manager, ("startMenu", startPage), ("settingsMenu", settingsPage), ("backgroundMusicSFX", Sound("backgroundMusicSFX", manager.transform, 120f, true)));
        Dictionary<string, Slider> sliders = SettingsSliders(manager, settingsPage.transform);
        Fill(manager);

        StartMenu menu = startPage.AddComponent<StartMenu>();
        Fill(menu);
        Button("settings", startPage.transform, manager.SettingsButtonOnClick);
        Button("howToPlay", startPage.transform, manager.OnHTPClick);
        Button("about", startPage.transform, manager.OnAboutClick);
        Button("closeSettings", settingsPage.transform, manager.CloseSettings);

        Volume(Get<AudioSource>(manager, "backgroundMusicSFX"), "backgroundMusicSFX", sliders["backgroundMusicSFX"]);
        Volume(Get<AudioSource>(manager, "uiSFX"), "uiSFX", sliders["uiSFX"]);
    }

    public static void HowToPlay()
    {
        HowToPlayCanvasController controller = Help();
        Button("controls", controller.firstPage.transform, controller.OnControlsClick);
        Button("gameplay", controller.firstPage.transform, controller.OnGameplayClick);
        Button("powerUps", controller.firstPage.transform, controller.OnPowerUpsClick);
        Button("back", controller.transform, controller.OnBackClick);
    }

    public static void About()
    {
        Help();
    }

    // The help controller with its pages, music and click sound, and the way back.
    private static HowToPlayCanvasController Help()
    {
        HowToPlayCanvasController controller = Node("HowToPlayCanvasController").AddComponent<HowToPlayCanvasController>();
        Set(controller, "backgroundMusicSFX", Sound("backgroundMusicSFX", controller.transform, 120f, true));
        Fill(controller);
        Button("mainMenu", controller.transform, controller.OnMainMenuClick);
        return controller;
    }
}
