/*
 * Shows the saved gold total once at start as "Gold: N", using the preference key set in the
 * Inspector, or 0 if that key is unset.
 */
using UnityEngine;
using TMPro;

public class GoldTracker : MonoBehaviour
{
    [SerializeField] private string preferenceName = "goldCount";
    private TMP_Text text;
    void Start()
    {
        int currentCount = LoadPreference();
        text = GetComponent<TMP_Text>();
        text.text = "Gold: " + currentCount.ToString();

    }
    int LoadPreference()
    {
        return PlayerPrefs.GetInt(preferenceName, 0);
    }

    
}
