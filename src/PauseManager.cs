using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Drives pause, settings, end-of-run report and highscore screens; the four flags below are the
/// state the points and power-up scripts read to decide whether play is running.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public bool isPaused;
    public bool inSettings;
    public bool inReport;
    public bool inHighscore;

    public GameObject pauseMenu;
    public GameObject settingsMenu;
    public GameObject reportMenu;
    public GameObject highscoreMenu;

    public AudioSource buttonClick;
    public AudioSource backgroundMusicSFX;

    [SerializeField] private Damageable playerDamageable;

    [SerializeField] private Slider creekSFXSlider;
    [SerializeField] private Slider walkingSFXSlider;
    [SerializeField] private Slider jumpingSFXSlider;
    [SerializeField] private Slider eatingSFXSlider;
    [SerializeField] private Slider injuredSFXSlider;
    [SerializeField] private Slider enemySFXSlider;
    [SerializeField] private Slider collisionSFXSlider;
    [SerializeField] private Slider backgroundMusicSFXSlider;
    [SerializeField] private Slider uiSFXSlider;
    
    [SerializeField] private TMP_Text totalGold;
    [SerializeField] private TMP_Text totalCollectables;
    [SerializeField] private TMP_Text totalPoints;
    [SerializeField] private TMP_Text totalTime;
    
    [SerializeField] private GoldCounter goldCounter;
    [SerializeField] private CollectableCount collectableCounter;
    [SerializeField] private PointsCounter pointsCounter;
    [SerializeField] private TimeCounter timeCounter;

    [SerializeField] private TMP_Text goldHighscore;
    [SerializeField] private TMP_Text collectedHighscore;
    [SerializeField] private TMP_Text pointsHighscore;
    [SerializeField] private TMP_Text timeHighscore;

    [SerializeField] private PowerUpController powerUpController;

    private string filename = "savedSettings";

    private string runsPreference = "runsCount";
    private string pointsPreference = "pointsCount";
    private string pointsHighscorePreference = "pointsHighscoreCount";
    private string goldPreference = "goldCount";
    private string timePreference = "timeCount";
    private string collectablePreference = "collectibleCount";

    private float creekSFXVol = 1f;

    private void Start()
    {
        LoadSettings();   
        isPaused = false;
        inSettings = false;
        inReport = false;
        inHighscore = false;

        // Make sure pause and settings menu are disabled on start
        pauseMenu.SetActive(false);
        settingsMenu.SetActive(false);
        reportMenu.SetActive(false);
        highscoreMenu.SetActive(false);

        // Reset the time at which the background music is at if the if statements below pass
        if(PlayerPrefs.GetInt("IsGoingToGameFromShop", 0) == 1)
        {
            backgroundMusicSFX.time = 0;
            PlayerPrefs.SetInt("IsGoingToGameFromShop", 0);
            PlayerPrefs.Save();
        }
        else if(PlayerPrefs.GetInt("IsGoingToGameFromMainMenu", 0) == 1)
        {
            backgroundMusicSFX.time = 0f;
            PlayerPrefs.SetInt("IsGoingToGameFromMainMenu", 0);
            PlayerPrefs.Save();
        }
        else // Continue the background music from where it was when leaving the active game
        {
            // Clamped to the clip length so a stored time from a longer clip, or a negative value,
            // cannot seek outside the audio.
            backgroundMusicSFX.time = Mathf.Clamp(PlayerPrefs.GetFloat("BackgroundMusicTime", 0f), 0f, backgroundMusicSFX.clip.length);
        }
    }

    private void Update()
    {
        // If the user clicks escape and theyre not in the report, open the menu
        if(Input.GetKeyDown(KeyCode.Escape) && (inReport || inHighscore) == false)
        {
            buttonClick.Play();
            // If the game is paused, and the user pressed the escape key, and they are not in settings, then they want to resume
            if (isPaused && inSettings == false)
            {
                ResumeGame();
            }
            else if(inSettings) // If theyre in settings when pressing escape, return to the pause menu
            {
                CloseSettings();
            }
            else // Pause the game
            {
                // Pausing is refused while a power-up is running, since its timer runs on real
                // time and slow motion owns the time scale until it ends.
                if (powerUpController.isPowerUpActive == false)
                {
                    PauseGame();
                }
            }
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
            {
                // On the report, Escape goes to the shop and Space restarts the run; the highscore
                // screen must be closed first.
                if(inReport && inHighscore == false)
                {
                    buttonClick.Play();
                    if(Input.GetKeyDown(KeyCode.Escape))
                    {
                        Shop();
                    }
                    else
                    {
                        ResetLevel();
                    }
                }
                else if (inHighscore)
                {
                    buttonClick.Play();
                    closeHighscoreReport();
                }
                
            }

            // Report needs to be prompted here when the player's end their run
            if(!playerDamageable.IsAlive &&
                inReport == false &&
                inHighscore == false &&
                isPaused == false)
            {
                PromptReport();
            }
        }

    }

    /// <summary>
    /// Freezes play, adds the run to the saved totals and fills the report; opens the highscore
    /// screen on top when any record was beaten.
    /// </summary>
    private void PromptReport()
    {
        Time.timeScale = 0f;

        // Update the player preferences counting total number of completed runs
        int totalRuns = PlayerPrefs.GetInt(runsPreference, 0);
        totalRuns++;
        PlayerPrefs.SetInt(runsPreference, totalRuns);
        PlayerPrefs.Save();

        // UpdatePreference must run before CheckPrestige, which reads the saved points total it
        // writes and may reduce it by the prestige cost.
        pointsCounter.UpdatePreference();
        pointsCounter.CheckPrestige();

        // Update the texts of the report screen
        totalPoints.text = PlayerPrefs.GetInt(pointsPreference, 0).ToString();
        totalGold.text = PlayerPrefs.GetInt(goldPreference, 0).ToString();
        totalCollectables.text = PlayerPrefs.GetInt(collectablePreference, 0).ToString();
        totalTime.text = FormatTime(PlayerPrefs.GetFloat(timePreference, 0f));

        reportMenu.SetActive(true);
        
        if (goldCounter.beatGoldHighscore == true)
        {
            inHighscore = true;
            highscoreMenu.SetActive(true);
            goldHighscore.text = "Gold: " + goldCounter.collectibleCount.ToString();
        }
        if(pointsCounter.beatPointsHighscore == true)
        {
            inHighscore = true;
            highscoreMenu.SetActive(true);
            pointsHighscore.text = "Points: " + pointsCounter.points.ToString();
        }
        if(collectableCounter.beatCollectedHighscore == true)
        {
            inHighscore = true;
            highscoreMenu.SetActive(true);
            collectedHighscore.text = "Collected: " + collectableCounter.collectibleCount.ToString();
        }
        // Only the time record decides inReport; if another record was beaten but not time, both
        // inReport and inHighscore end up true, and closeHighscoreReport sets inReport again when
        // the screen closes.
        if(timeCounter.beatTimeHighscore == true)
        {
            inHighscore = true;
            highscoreMenu.SetActive(true);
            timeHighscore.text = "Time: " + FormatTime(timeCounter.time);
        }
        else
        {
            inReport = true;
        }
    }

    /// <summary>
    /// Leaves the highscore screen and hands input to the report screen underneath it.
    /// </summary>
    public void closeHighscoreReport()
    {
        inHighscore = false;
        highscoreMenu.SetActive(false);
        inReport = true;
    }

    public void PauseGame()
    {
        isPaused = true;
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
    }

    public void ResumeGame()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pauseMenu.SetActive(false);
    }

    public void ResumeButtonOnClick()
    {
        ResumeGame();
        buttonClick.Play();
    }

    public void SettingsButtonOnClick()
    {
        pauseMenu.SetActive(false);
        buttonClick.Play();
        settingsMenu.SetActive(true);
        inSettings = true;
    }

    /// <summary>
    /// Saves on every close, so slider changes persist even when settings are left with Escape.
    /// </summary>
    public void CloseSettings()
    {
        SaveSettings();
        settingsMenu.SetActive(false);
        buttonClick.Play();
        inSettings = false;
        pauseMenu.SetActive(true);
    }

    // Save Settings function
    public void SaveSettings()
    {
        // Save the desired settings to their slider names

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

        Debug.Log("Saving settings, bg sfx volume is: " + backgroundMusicSFXSlider.value);
    }

    // Load Settings function
    public void LoadSettings()
    {
        // Load whatever data is associated with these slider names

        creekSFXSlider.value = PlayerPrefs.GetFloat("creekSFX", 1f);
        walkingSFXSlider.value = PlayerPrefs.GetFloat("walkingSFX", 1f);
        jumpingSFXSlider.value = PlayerPrefs.GetFloat("jumpingSFX", 1f);
        eatingSFXSlider.value = PlayerPrefs.GetFloat("eatingSFX", 1f);
        injuredSFXSlider.value = PlayerPrefs.GetFloat("injuredSFX", 1f);
        enemySFXSlider.value = PlayerPrefs.GetFloat("enemySFX", 1f);
        collisionSFXSlider.value = PlayerPrefs.GetFloat("collisionSFX", 1f);
        backgroundMusicSFXSlider.value = PlayerPrefs.GetFloat("backgroundMusicSFX", 1f);
        uiSFXSlider.value = PlayerPrefs.GetFloat("uiSFX", 1f);
            
        Debug.Log("Loading settings, bg sfx volume is: " + backgroundMusicSFXSlider.value);

    }

    public void MainMenu()
    {
        buttonClick.Play();

        // Store the current time in the background music in player preferences
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);

        // Set the preference key to indicate that we're leaving the game scene
        PlayerPrefs.SetInt("IsGoingToMainMenuFromGame", 1);
        PlayerPrefs.Save();

        // ResumeGame runs after the load request; LoadScene completes on a later frame, so it
        // still resets the time scale that the pause or report set to 0.
        SceneManager.LoadScene(0); // Load the main menu scene
        ResumeGame();
    }

    public void Shop()
    {
        buttonClick.Play();

        // Store the current time in the background music in player preferences
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);

        // Set the preference key to indicate that we're leaving the game scene and going to the shop scene
        PlayerPrefs.SetInt("IsGoingToShopFromGame", 1);
        PlayerPrefs.Save();

        SceneManager.LoadScene(1); // Load the shop scene
        ResumeGame();
    }

    public void ResetLevel()
    {
        buttonClick.Play();

        // Only save the background music preference
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        PlayerPrefs.Save();

        // Reset to the main scene
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        ResumeGame();
    }

    public void QuitGame()
    {
        buttonClick.Play();
        Application.Quit();
    }

    /// <summary>
    /// Drops leading zero units, e.g. 75.5 s gives "01:15.50" and 3725 s gives "01:02:05.00".
    /// </summary>
    private string FormatTime(float totalSeconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(totalSeconds);
        string formattedTime = "";

        if (time.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", time.Hours);  // Hours, if any, first
        }

        if (time.Minutes > 0 || time.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", time.Minutes);  // Minutes are shown if needed
        }

        formattedTime += string.Format("{0:D2}", time.Seconds);  // Always show at least seconds

        // Always show centiseconds
        formattedTime += string.Format(".{0:D2}", time.Milliseconds / 10);

        return formattedTime;
    }

}
