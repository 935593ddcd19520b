using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Writes a saved integer into this object's text when Report is called.
/// </summary>
public class StatsReporter : MonoBehaviour
{
    private TMP_Text text;
    [SerializeField]
    private string preferenceName;

    public void Report()
    {
        // Load the saved value
        int savedValue = LoadPreference();
        // Needs a TMP_Text on the same object; fetched on every call.
        text = GetComponent<TMP_Text>();
        text.text = savedValue.ToString();
    }

    // Method to load the saved value from PlayerPrefs
    private int LoadPreference()
    {
        // Load the saved integer value using PlayerPrefs.GetInt
        return PlayerPrefs.GetInt(preferenceName, 0);
    }
}
