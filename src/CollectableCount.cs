using UnityEngine;
using TMPro;

/// <summary>
/// Counts collectables for this run and for all time, and records the per-run collected highscore
/// in PlayerPrefs.
/// </summary>
public class CollectableCount : MonoBehaviour
{
    private TMP_Text text;

    [SerializeField]
    private Damageable playerDamageable;
    [SerializeField]
    private TMP_Text reportText;

    public int collectibleCount = 0;

    public bool beatCollectedHighscore = false;

    private string collectiblePreference = "collectibleCount";
    private string collectedHighscorePreference = "collectedHighscore";
    
    // Start is called before the first frame update
    void Awake()
    {
        text = GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable stops the static event from calling a
    /// disabled or destroyed counter.
    /// </summary>
    private void OnEnable()
    {
        // Subscribe to the collectible collection event
        Collectable.OnCollected += OnCollectableCollected;
    }

    private void OnDisable()
    {
        // Unsubscribe from the collectible collection event when this script is disabled
        Collectable.OnCollected -= OnCollectableCollected;
    }

    private void OnCollectableCollected()
    {
        // Retrieve the persistent collectible count from PlayerPrefs
        int persistentCollectibleCount = PlayerPrefs.GetInt(collectiblePreference, 0);

        // Increment the persistent count
        persistentCollectibleCount++;

        // Save the updated count back to PlayerPrefs
        PlayerPrefs.SetInt(collectiblePreference, persistentCollectibleCount);
        PlayerPrefs.Save(); // Ensure data is saved immediately

        // Update the local count (optional)
        collectibleCount++;

        // Update the text to show the current count
        text.text = "Collected: " + collectibleCount;

        reportText.text = collectibleCount.ToString();

        // Check and update collected highscore if needed
        if (collectibleCount > PlayerPrefs.GetInt(collectedHighscorePreference, 0))
        {
            beatCollectedHighscore = true;
            PlayerPrefs.SetInt(collectedHighscorePreference, collectibleCount);
            PlayerPrefs.Save(); // Ensure data is saved immediately
        }
    }

    /// <summary>
    /// Not called anywhere in this class; it would show the lifetime total where
    /// OnCollectableCollected shows this run's count.
    /// </summary>
    private void LoadCollectibleCount()
    {
        // Retrieve the persistent collectible count from PlayerPrefs
        int persistentCollectibleCount = PlayerPrefs.GetInt(collectiblePreference, 0);

        // Update the text to show the loaded count
        text.text = "Collected: " + persistentCollectibleCount;
    }
}
