/*
 * Sets all four power-up levels at once from a single typed number, and shows the highest level
 * currently owned. SavePreference writes the same level to every key and rewrites the four shop
 * price labels itself. LoadPreference, which PowerUpPurchaseManager also calls after each
 * purchase, recomputes the max-level label from the saved keys.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerUpReset : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField inputField;

    [SerializeField]
    private TMP_Text powerupLevelHighscore;

    [SerializeField]
    private TMP_Text slowMotionPurchaseText;

    [SerializeField]
    private TMP_Text doubleSpeedPurchaseText;

    [SerializeField]
    private TMP_Text doublePointsPurchaseText;

    [SerializeField]
    private TMP_Text superPinchingPurchaseText;

    [SerializeField]
    private int basePowerUpCost = 20;

    [SerializeField]
    private TMP_Text maxPowerUpLevelHighscore;

    private void Start()
    {
        LoadPreference();
    }

    public void SavePreference()
    {
        string value = inputField.text;
        // int.Parse throws on text that is not an integer, so a bad entry stops here before any
        // key is written. Negative numbers are accepted.
        PlayerPrefs.SetInt("SlowMotionPurchaseLevel", int.Parse(value));
        PlayerPrefs.SetInt("DoubleSpeedPurchaseLevel", int.Parse(value));
        PlayerPrefs.SetInt("DoublePointsPurchaseLevel", int.Parse(value));
        PlayerPrefs.SetInt("SuperPinchingPurchaseLevel", int.Parse(value));
        PlayerPrefs.Save();
        // Every level now equals the typed value, so that value is also the maximum shown.
        maxPowerUpLevelHighscore.text = int.Parse(value).ToString();
        // The shop's price: prestige lowers it, and 120 shows MAX.
        int newCost = Mathf.Clamp(basePowerUpCost + (int.Parse(value) * 10) - (PlayerPrefs.GetInt("prestigeLevel", 0) * 5), 1, 120);
        string newCostText = newCost >= 120 ? "MAX" : newCost.ToString();
        slowMotionPurchaseText.text = "Slow-Mo: " + newCostText;
        doubleSpeedPurchaseText.text = "2x Speed: " + newCostText;
        doublePointsPurchaseText.text = "2x Points: " + newCostText;
        superPinchingPurchaseText.text = "Super Pinch: " + newCostText;
    }

    public void LoadPreference()
    {
        int slowMotionLevel = PlayerPrefs.GetInt("SlowMotionPurchaseLevel", 0);
        int doubleSpeedLevel = PlayerPrefs.GetInt("DoubleSpeedPurchaseLevel", 0);
        int doublePointsLevel = PlayerPrefs.GetInt("DoublePointsPurchaseLevel", 0);
        int superPinchingLevel = PlayerPrefs.GetInt("SuperPinchingPurchaseLevel", 0);


        // List order does not matter, since only the largest of the four levels is shown. For
        // example, levels 2, 5, 0 and 1 show 5.
        List<int> purchaseLevels = new List<int>();
        purchaseLevels.Add(slowMotionLevel);
        purchaseLevels.Add(doublePointsLevel);
        purchaseLevels.Add(doubleSpeedLevel);
        purchaseLevels.Add(superPinchingLevel);

        // Find the maximum level among all purchase levels
        int maxLevel = purchaseLevels.Max();

        // Update the text with the maximum level
        powerupLevelHighscore.text = maxLevel.ToString();

        Debug.Log("Preference loaded: maxLevel = " + maxLevel);
    }

}
