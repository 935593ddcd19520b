/*
 * Each test loads a menu scene, drives it with scripted key presses, clicks, slider moves and
 * waits through Run, and then checks which scene is active, which menu objects exist and what
 * PlayerPrefs hold. Where a load matters, the scene is checked twice: unchanged right after the
 * input and changed after a wait, so a delayed load is part of what is tested.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartMenuSettingsAreSavedAndSpaceOpensTheShop()
    {
        Load("StartMenu");
        Run("key Escape");
        Assert.NotNull(Find("settingsMenu"));
        Run("slide backgroundMusicSFXSlider 0.5", "key Escape");
        Assert.Null(Find("settingsMenu"));
        // The new volume is expected in PlayerPrefs once the menu closes. The -1 default in the
        // next check tells an unsaved uiSFX apart from one saved as 1.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("backgroundMusicSFX"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("uiSFX", -1f));

        // Five frames after Space the start menu is still active, and by fifteen the shop is. The
        // -1 default makes sure the shop flag was written back as 0 rather than left unset.
        Run("key Space", "wait 5");
        Assert.Equal("StartMenu", Scene);
        Run("wait 10");
        Assert.Equal("ItemShop", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("IsGoingToShopFromMainMenu", -1));
    }

    [Fact]
    public void StartMenuButtonsOpenTheirScenesAfterTheClickAndQuitEndsTheProgram()
    {
        Load("StartMenu");
        // The start button reaches the shop within two frames, while the how-to-play and about
        // buttons are given ten.
        Run("click startButtonImage", "wait 2");
        Assert.Equal("ItemShop", Scene);

        Load("StartMenu");
        Run("click howToPlay", "wait 10");
        Assert.Equal("HowToPlay", Scene);

        Load("StartMenu");
        Run("click about", "wait 10");
        Assert.Equal("About", Scene);

        Load("StartMenu");
        Run("click quitButtonImage");
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void StartMenuLoadsSavedVolumesAndResumesMusicOnlyFromTheShop()
    {
        // These values are stored before the load so the start menu reads them as it starts: a
        // volume of 0.25 and, because the player is coming back from the shop, music resumed at 30
        // seconds. The range up to 30.1 leaves room for the frames the load runs.
        PlayerPrefs.SetFloat("backgroundMusicSFX", 0.25f);
        PlayerPrefs.SetFloat("BackgroundMusicTime", 30f);
        PlayerPrefs.SetInt("IsExitingtoMainMenuFromShop", 1);
        Load("StartMenu");
        AudioSource music = Find<AudioSource>("backgroundMusicSFX");
        Assert.Equal(0.25f, music.volume);
        Assert.InRange(music.time, 30f, 30.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("IsExitingtoMainMenuFromShop"));
        Run("key Escape");
        Assert.Equal(0.25f, Find<Slider>("backgroundMusicSFXSlider").value);

        // When coming from the game instead, the music is expected to start again near zero, and
        // that flag is reset as well.
        PlayerPrefs.SetInt("IsGoingToMainMenuFromGame", 1);
        Load("StartMenu");
        Assert.InRange(Find<AudioSource>("backgroundMusicSFX").time, 0f, 0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("IsGoingToMainMenuFromGame"));
    }

    [Fact]
    public void HowToPlayButtonsShowTheirPagesAndMainMenuReturns()
    {
        Load("HowToPlay");
        Assert.NotNull(Find("firstPage"));
        Assert.Null(Find("controlsPage"));
        // Each page button swaps firstPage for its own page, and back swaps it back, so only one
        // of the two exists at a time.
        foreach ((string button, string page) in new[] { ("controls", "controlsPage"), ("gameplay", "gameplayPage"), ("powerUps", "powerUpsPage") })
        {
            Run("click " + button);
            Assert.NotNull(Find(page));
            Assert.Null(Find("firstPage"));
            Run("click back");
            Assert.Null(Find(page));
            Assert.NotNull(Find("firstPage"));
        }

        // Right after the click the scene is unchanged; the start menu is active only after the
        // wait.
        Run("click mainMenu");
        Assert.Equal("HowToPlay", Scene);
        Run("wait 10");
        Assert.Equal("StartMenu", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("IsExitingtoMainMenuFromShop"));
    }

    [Fact]
    public void AboutMainMenuReturnsToTheStartMenu()
    {
        Load("About");
        Assert.NotNull(Find("controlsPage"));
        Run("click mainMenu", "wait 10");
        Assert.Equal("StartMenu", Scene);
    }
}
