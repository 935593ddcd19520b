/*
 * Drives the main menu. It switches between the start and settings panels by button or keyboard,
 * and loads and saves nine volume sliders in PlayerPrefs. It leaves for other scenes only after
 * the click sound has played. The inStartMenu and inSettings flags track which panel is open and
 * gate keyboard input in Update. Before loading another scene it stores the background music
 * position. On Start it resumes that position when a flag says the player came back from the shop,
 * or rewinds the music to zero when the return-from-game flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class StartMenuPauseManager : MonoBehaviour
{
    string filename = "savedSettings";
    float creekSFXVol = 1f;
    public bool inStartMenu;
    public bool inSettings;
    public GameObject startMenu;
    public GameObject settingsMenu;
    private bool isStarting = true;


    [SerializeField]
    private Slider creekSFXSlider, walkingSFXSlider, jumpingSFXSlider, eatingSFXSlider, injuredSFXSlider, enemySFXSlider, collisionSFXSlider, backgroundMusicSFXSlider, uiSFXSlider;

    [SerializeField]
    private AudioSource backgroundMusicSFX, uiSFX;

    private float firstStartTime;
    private float lastStartTime;

    private void Start()
    {
        LoadSettings();
        inStartMenu = true;
        inSettings = false;
        startMenu.SetActive(true);
        settingsMenu.SetActive(false);

        // Each return flag is cleared and saved after use, so it affects only the next load of
        // this menu. The stored time is clamped to the clip length so that no out-of-range
        // position is assigned.
        if (PlayerPrefs.GetInt("IsExitingtoMainMenuFromShop", 0) == 1)
        {
            backgroundMusicSFX.time = Mathf.Clamp(PlayerPrefs.GetFloat("BackgroundMusicTime", 0), 0, backgroundMusicSFX.clip.length);
            PlayerPrefs.SetInt("IsExitingtoMainMenuFromShop", 0);
            PlayerPrefs.Save();
        }
        else if (PlayerPrefs.GetInt("IsGoingToMainMenuFromGame", 0) == 1)
        {
            backgroundMusicSFX.time = 0;
            PlayerPrefs.SetInt("IsGoingToMainMenuFromGame", 0);
            PlayerPrefs.Save();
        }    
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            if (inStartMenu)
            {
                uiSFX.Play();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    SettingsButtonOnClick();
                }
                else
                {
                    StartGame();
                }
                // The return matters for Escape. SettingsButtonOnClick has just set inSettings, so
                // falling through would close the settings panel in the same frame.
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) && inSettings)
        {
            CloseSettings();
        }
    }

    public void SettingsButtonOnClick()
    {
        inStartMenu = false;
        uiSFX.Play();
        settingsMenu.SetActive(true);
        inSettings = true;
    }

    public void CloseSettings()
    {
        inSettings = false;
        // Closing is the only point in this class where the sliders are written back, so slider
        // changes reach PlayerPrefs when the panel closes.
        SaveSettings();
        settingsMenu.SetActive(false);
        uiSFX.Play();
        inStartMenu = true;
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetFloat("creekSFX", creekSFXSlider.value);
        PlayerPrefs.SetFloat("walkingSFX", walkingSFXSlider.value);
        PlayerPrefs.SetFloat("jumpingSFX", jumpingSFXSlider.value);
        PlayerPrefs.SetFloat("eatingSFX", eatingSFXSlider.value);
        PlayerPrefs.SetFloat("injuredSFX", injuredSFXSlider.value);
        PlayerPrefs.SetFloat("enemySFX", enemySFXSlider.value);
        PlayerPrefs.SetFloat("collisionSFX", collisionSFXSlider.value);
        PlayerPrefs.SetFloat("backgroundMusicSFX", backgroundMusicSFXSlider.value);
        PlayerPrefs.SetFloat("uiSFX", uiSFXSlider.value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Missing keys default to full volume. Only music and UI volumes are applied here.
    /// </summary>
    public void LoadSettings()
    {
        creekSFXSlider.value = PlayerPrefs.GetFloat("creekSFX", 1f);
        walkingSFXSlider.value = PlayerPrefs.GetFloat("walkingSFX", 1f);
        jumpingSFXSlider.value = PlayerPrefs.GetFloat("jumpingSFX", 1f);
        eatingSFXSlider.value = PlayerPrefs.GetFloat("eatingSFX", 1f);
        injuredSFXSlider.value = PlayerPrefs.GetFloat("injuredSFX", 1f);
        enemySFXSlider.value = PlayerPrefs.GetFloat("enemySFX", 1f);
        collisionSFXSlider.value = PlayerPrefs.GetFloat("collisionSFX", 1f);
        backgroundMusicSFXSlider.value = PlayerPrefs.GetFloat("backgroundMusicSFX", 1f);
        backgroundMusicSFX.volume = backgroundMusicSFXSlider.value;
        uiSFXSlider.value = PlayerPrefs.GetFloat("uiSFX", 1f);
        uiSFX.volume = uiSFXSlider.value;
    }

    public void StartGame()
    {
        uiSFX.Play();
        StartCoroutine(StartSFXTimer());
    }

    public void QuitGame()
    {
        uiSFX.Play();
        StartCoroutine(QuitSFXTimer());
    }

    private IEnumerator StartSFXTimer()
    {
        // Waits for the click clip to finish before leaving. It then saves the music position and
        // sets IsGoingToShopFromMainMenu to 1 before loading ItemShop.
        yield return new WaitForSeconds(uiSFX.clip.length);
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        PlayerPrefs.SetInt("IsGoingToShopFromMainMenu", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("ItemShop");
    }

    private IEnumerator QuitSFXTimer()
    {
        // Uses the same delay so the click sound is heard before the application quits.
        yield return new WaitForSeconds(uiSFX.clip.length);
        // Quit the game
        Application.Quit();
    }

    public void OnHTPClick()
    {
        uiSFX.Play();
        StartCoroutine(HTPSFXTimer());
    }

    private IEnumerator HTPSFXTimer()
    {
        yield return new WaitForSeconds(uiSFX.clip.length);
        // Unlike StartSFXTimer, this sets no scene flag; it saves only the music position.
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        PlayerPrefs.Save();
        SceneManager.LoadScene("HowToPlay");
    }

    public void OnAboutClick()
    {
        uiSFX.Play();
        StartCoroutine(AboutSFXTimer());
    }

    private IEnumerator AboutSFXTimer()
    {
        yield return new WaitForSeconds(uiSFX.clip.length);
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        PlayerPrefs.Save();
        SceneManager.LoadScene("About");
    }
}
