/*
 * Times the current run and shows it in the HUD and report labels. The clock runs only while the
 * player is alive and no pause, settings, report or highscore screen is open. When the Damageable
 * reports death, it adds the run to the saved total time and records a new time highscore if this
 * run beat it. It then disables itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;


public class TimeCounter : MonoBehaviour
{
    private TMP_Text text;
    public TextMeshProUGUI timeText;
    public float time;

    private string timePreference = "timeCount";
    private string timeHighscorePreference = "timeHighscore";
    [SerializeField]
    private TMP_Text reportText;

    [SerializeField]
    private Damageable playerDamageable;

    [SerializeField]
    private PauseManager pauseManager;

    /// <summary>
    /// Set only when this run's time is strictly greater than the saved highscore; a tie leaves it
    /// false.
    /// </summary>
    public bool beatTimeHighscore;


    private void Awake()
    {
        text = GetComponent<TMP_Text>();
    }


    private void Update()
    {
        if (!pauseManager.isPaused && !pauseManager.inSettings && !pauseManager.inReport && !pauseManager.inHighscore)
        {
            CheckPlayerDeath();
        }
    }

    private void UpdateTimeText()
    {
        string formattedTime = FormatTime(time);

        timeText.text = "Time: " + formattedTime;

        reportText.text = formattedTime;
    }

    private void CheckPlayerDeath()
    {
        if (!playerDamageable.IsAlive)
        {
            // The run is recorded once; the counter stops with it.
            UpdatePreference();
            enabled = false;
        }
        else
        {
            // Time is added only on frames where Update's screen checks pass, so time spent paused
            // or in menus is not counted.
            time += Time.deltaTime;
            UpdateTimeText();
        }
    }

    private void UpdatePreference()
    {
        float totalTime = PlayerPrefs.GetFloat(timePreference, 0); // Get the existing preference, or default to 0

        totalTime += time; // Add this run's time to the existing preference

        PlayerPrefs.SetFloat(timePreference, totalTime); // Set the new preference value
        PlayerPrefs.Save(); // Save the preference
        // Checked after the total is saved. Any run with a positive time beats the default of 0
        // when no highscore is stored yet.
        if (time > PlayerPrefs.GetFloat(timeHighscorePreference, 0))
        {
            beatTimeHighscore = true;
            PlayerPrefs.SetFloat(timeHighscorePreference, time);
            PlayerPrefs.Save(); // Save the preference
        }
    }

    private string FormatTime(float totalSeconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
        string formattedTime = "";

        if (timeSpan.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", timeSpan.Hours);
        }

        if (timeSpan.Minutes > 0 || timeSpan.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", timeSpan.Minutes);
        }

        formattedTime += string.Format("{0:D2}", timeSpan.Seconds);

        // Milliseconds / 10 truncates to hundredths, so 59.999 s shows 59.99, not 60.00.
        formattedTime += string.Format(".{0:D2}", timeSpan.Milliseconds / 10);

        return formattedTime;
    }
}
