/*
 * Counts gold collected during a run and scales each pickup by score. On each
 * GoldCollectable.OnCollectedGold event, it adds 1, 2 or 3 to both the run total and the saved
 * "goldCount" wallet, depending on PointsCounter.points against two thresholds. The same
 * thresholds pick the coloured "Gold:" prefix and, each frame, the "GoldType" preference that
 * tints gold objects. After each pickup, the run total is checked against the saved gold
 * highscore.
 */
using UnityEngine;
using TMPro;

public class GoldCounter : MonoBehaviour
{
    [SerializeField] private Damageable playerDamageable;
    [SerializeField] private TMP_Text reportText;


    private string goldPreference = "goldCount";
    private string goldHighscorePreference = "goldHighscore";
    private TMP_Text text;
    public int collectibleCount;
    public bool beatGoldHighscore;
    public Color normalGoldColor = Color.yellow;
    public Color redGoldColor = Color.red;
    public Color blueGoldColor = Color.blue;

    /// <summary>
    /// Points at or above this give 2 gold per pickup; e.g. 3000 points adds 2, and 5000 or more
    /// adds 3.
    /// </summary>
    public int twoXThreshold = 2500;
    public int threeXThreshold = 5000;
    public PointsCounter pointsCounter;
    


    private void Awake()
    {

        text = GetComponent<TMP_Text>();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled counter gets no
        // pickups.
        GoldCollectable.OnCollectedGold += OnCollectableCollected;
    }

    void OnDisable()
    {
        GoldCollectable.OnCollectedGold -= OnCollectableCollected;
    }

    void OnCollectableCollected()
    {
        int currentCount = PlayerPrefs.GetInt(goldPreference, 0);
        int playerPoints = pointsCounter.points;

        // Tiers are checked from the highest down, so 5000 points falls in the 3x tier, not 2x.
        if (playerPoints >= threeXThreshold)
        {
            collectibleCount++; collectibleCount ++; collectibleCount ++; 
            currentCount ++; currentCount ++; currentCount ++;

        }
        else if (playerPoints >= twoXThreshold)
        {
            collectibleCount++; collectibleCount++;
            currentCount ++; currentCount ++;

        }
        else
        {
             collectibleCount++;
             currentCount ++;
        }


        // The wallet grows from its saved value, so 40 saved plus a 3x pickup stores 43, while the
        // run count adds the same amount.
        PlayerPrefs.SetInt(goldPreference, currentCount);
        PlayerPrefs.Save();
        // The prefix carries TextMeshPro rich-text colour tags in the 2x and 3x tiers.
        text.text = getTextString() + collectibleCount.ToString();
        reportText.text = collectibleCount.ToString();

        // The highscore compares the run count, not the wallet; once set, beatGoldHighscore stays
        // true for the run.
        if (collectibleCount > PlayerPrefs.GetInt(goldHighscorePreference, 0))
        {
            beatGoldHighscore = true;
            PlayerPrefs.SetInt(goldHighscorePreference, collectibleCount);
            PlayerPrefs.Save();
        }
    }

    void LoadCollectibleCount()
    {
        int currentCount = PlayerPrefs.GetInt(goldPreference, 0);
        collectibleCount = currentCount;
        text.text = "Gold: " + currentCount.ToString();
    }

    void Update()
    {
        // Rewritten each frame so the gold tint follows the current points tier.
        int playerPoints = pointsCounter.points;

        if (playerPoints >= threeXThreshold)
        {
            
            PlayerPrefs.SetInt("GoldType", 2);
        }
        else if (playerPoints >= twoXThreshold)
        {
            PlayerPrefs.SetInt("GoldType", 1);
        }
        else
        {
            PlayerPrefs.SetInt("GoldType", 0);
        }

        PlayerPrefs.Save();
    }

    string getTextString()
    {
        int playerPoints = pointsCounter.points;
        if (playerPoints >= threeXThreshold)
        {
            return  "<color=blue>Gold: </color>";
        }
        else if (playerPoints >= twoXThreshold)
        {
            return  "<color=red>Gold: </color>";
        }
        else
            return  "Gold: ";
    }
}
