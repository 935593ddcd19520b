using UnityEngine;
using TMPro;

/// <summary>
/// Adds points over time while play runs, and on run end adds them to the saved total and checks
/// prestige.
/// </summary>
public class PointsCounter : MonoBehaviour
{
    private TMP_Text text;

    public float pointsPerSecond = 1f;
    public float pointAdjustment = 10f;

    public TextMeshProUGUI pointsText;
    public int points;
    public int prestigeLevel = 1; // Keep track of user prestige levels
    public int prestigeThreshold = 1000;
    private int pointsUntilPrestige;

    [SerializeField] private TMP_Text reportText;
    [SerializeField] private TMP_Text prestigeText;

    [SerializeField] private Damageable playerDamageable;
    [SerializeField] private PauseManager pauseManager;

    private string pointsPreference = "pointsCount";
    private string prestigeLevelPreference = "prestigeLevel";
    private string pointsUntilPrestigePreference = "pointsUntilPrestige";
    private string pointsHighscorePreference = "pointsHighscore";

    public bool beatPointsHighscore;
    
    private bool prestiged = false;
    private bool updated = false;

    public int doublePointsMultiplier = 1;
    private float partialPoints; // Fraction of a point carried to the next step

    void Awake()
    {
        text = GetComponent<TMP_Text>();

        // Load prestigeLevel from PlayerPrefs
        prestigeLevel = PlayerPrefs.GetInt(prestigeLevelPreference, 0);
        prestiged = false;
        updated = false;
    }

    void FixedUpdate()
    {
        // Holding Down or S stops point gain.
        if(pauseManager.isPaused == false &&
            pauseManager.inSettings == false &&
            pauseManager.inReport == false &&
            pauseManager.inHighscore == false &&
            Input.GetKey(KeyCode.DownArrow) == false &&
            Input.GetKey(KeyCode.S) == false)
        {
            // Whole points are added and the fraction carries over, e.g. 0.2 a step with the
            // defaults and a 0.02 s step.
            partialPoints += pointsPerSecond * Time.deltaTime * pointAdjustment * doublePointsMultiplier;
            int gained = Mathf.FloorToInt(partialPoints);
            points += gained;
            partialPoints -= gained;
            UpdatePointsText();
        }
    }

    private void UpdatePointsText()
    {
        pointsText.text = "Points: " + points.ToString();
        reportText.text = points.ToString();
    }

    public void UpdatePreference()
    {
        int totalPoints = PlayerPrefs.GetInt(pointsPreference, 0);
        totalPoints += points;
        PlayerPrefs.SetInt(pointsPreference, totalPoints);
    
        // Compares only this run's points against the best single run, not the running total.
        if (points > PlayerPrefs.GetInt(pointsHighscorePreference, 0))
        {
            beatPointsHighscore = true;
            PlayerPrefs.SetInt(pointsHighscorePreference, points);
        }
    
        PlayerPrefs.Save();
    }

    public void CheckPrestige()
    {
        int totalPoints = PlayerPrefs.GetInt(pointsPreference, 0);
        // Cost grows with the square of the level, e.g. threshold 1000 at level 2 costs 1000 * (4
        // + 1) = 5000.
        int requiredPoints = prestigeThreshold * (prestigeLevel * prestigeLevel + 1);  // quadratic equation for prestige threshold

        // At most one level is gained per call, even when the total covers several.
        if (totalPoints >= requiredPoints)
        {
            prestiged = true;
            // Subtract the points required for the current prestige level
            totalPoints -= requiredPoints;
            
            // Increment the prestige level
            prestigeLevel++;

            // Update to the next required points level
            requiredPoints = prestigeThreshold * (prestigeLevel * prestigeLevel + 1);

            // Update points until the next prestige
            pointsUntilPrestige = requiredPoints - totalPoints;

            // Update the UI to congratulate the player on prestiging
            prestigeText.text = $"Prestiged To Level {prestigeLevel}!\n" +
                                $"Prestige To Level {prestigeLevel + 1} In {pointsUntilPrestige} Points!";

            // Update the prestige level and points in PlayerPrefs
            PlayerPrefs.SetInt(prestigeLevelPreference, prestigeLevel);
            // Spent points are removed from the saved total, so the next check starts from the
            // remainder.
            PlayerPrefs.SetInt(pointsPreference, totalPoints);

        }
        else if (!prestiged)
        {
            pointsUntilPrestige = requiredPoints - totalPoints;
            // Update the prestige UI with points remaining to next prestige
            prestigeText.text = "Prestige To Level " + (prestigeLevel + 1) + " In " + pointsUntilPrestige + " Points!";
        }
        PlayerPrefs.SetInt(pointsUntilPrestigePreference, pointsUntilPrestige);
        
        PlayerPrefs.Save();
        updated = true;
    }

}
