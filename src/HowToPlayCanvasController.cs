/*
 * Runs the how-to-play menu: a main page plus three detail pages, with state holding which one is
 * open (0 main, 1 controls, 2 gameplay, 3 power-ups). Each button plays the UI click, swaps the
 * visible page and updates state. Background music resumes from the time stored in
 * "BackgroundMusicTime". Leaving for the start menu writes the current time back, so playback
 * continues across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowToPlayCanvasController : MonoBehaviour
{
    public enum page
    {
        Main = 0,
        Controls = 1,
        Gameplay = 2,
        PowerUps = 3,
    }
    private int state;
    public GameObject firstPage;
    public GameObject controlsPage;
    public GameObject gameplayPage;
    public GameObject powerUpsPage;
    public AudioSource uiSFX;

    [SerializeField] private AudioSource backgroundMusicSFX;

    // Start is called before the first frame update
    void Start()
    {
        // Clamped to the clip length, so a stored 130 s on a 120 s clip becomes 120.
        backgroundMusicSFX.time = Mathf.Clamp(PlayerPrefs.GetFloat("BackgroundMusicTime", 0f), 0f, backgroundMusicSFX.clip.length);

        state = 0;
        // Pages are reset only when the active scene is named "HowToPlay".
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("HowToPlay"))
        {
            firstPage.SetActive(true);
            controlsPage.SetActive(false);
            gameplayPage.SetActive(false);
            powerUpsPage.SetActive(false);
        }

    }

    public void OnBackClick()
    {
        uiSFX.Play();
        // Whatever the starting state, this ends with the main page active and state 0; only the
        // page that matches the old state is hidden.
        if (state == 1)
        {
            controlsPage.SetActive(false);
            firstPage.SetActive(true);
            state = 0;
        }
        if (state == 2)
        {
            gameplayPage.SetActive(false);
            firstPage.SetActive(true);
            state = 0;
        }
        if (state == 3)
        {
            powerUpsPage.SetActive(false);
            firstPage.SetActive(true);
            state = 0;
        }
        else
        {
            firstPage.SetActive(true);
            state = 0;
        }
    }


    public void OnControlsClick()
    {
        uiSFX.Play();
        controlsPage.SetActive(true);
        firstPage.SetActive(false);
        state = 1;
    }

    public void OnGameplayClick()
    {
        uiSFX.Play();
        gameplayPage.SetActive(true);
        firstPage.SetActive(false);
        state = 2;
    }

    public void OnPowerUpsClick()
    {
        uiSFX.Play();
        powerUpsPage.SetActive(true);
        firstPage.SetActive(false);
        state = 3;
    }

    public void OnMainMenuClick()
    {
        uiSFX.Play();

        StartCoroutine(MainMenuSFXTimer());
    }

    private IEnumerator MainMenuSFXTimer()
    {
        // Waits the length of the click clip so the sound finishes before the scene unloads.
        yield return new WaitForSeconds(uiSFX.clip.length);
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        // This flag and the saved music time are written before LoadScene destroys this object.
        PlayerPrefs.SetInt("IsExitingtoMainMenuFromShop", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("StartMenu");

    }
}
