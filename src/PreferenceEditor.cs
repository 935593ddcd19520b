/*
 * Edits one PlayerPrefs integer, chosen by preferenceName, and also offers a full progress reset.
 * On Start, LoadPreference fills the input field from the saved value. SavePreference parses the
 * field, stores it and refreshes other labels that depend on that key, while ApplyPreferences
 * flushes PlayerPrefs to disk. ResetStats walks every key named in statsPreferenceNames, resets
 * it, then rewrites the stats, shop and cosmetic displays to match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PreferenceEditor : MonoBehaviour
{

    [SerializeField]
    private TMP_InputField inputField;

    [SerializeField]
    private string preferenceName;

    [SerializeField]
    private TMP_Text correspondingDisplay;

    [SerializeField]
    private TMP_Text shopGoldDisplay, totalRuns, totalGold, totalCollectables, totalPoints, goldHighscore, collectedHighscore, pointsHighscore, totalTime, timeHighscore, prestigeLevel, pointsUntilPrestige;

    [SerializeField]
    private TMP_Text slowMotionPurchaseText;

    [SerializeField]
    private TMP_Text doublePointsPurchaseText;

    [SerializeField]
    private TMP_Text doubleSpeedPurchaseText;

    [SerializeField]
    private TMP_Text superPinchingPurchaseText;

    [SerializeField]
    private TMP_Text maxPowerUpLevelText;

    [SerializeField]
    private AudioSource buttonClick;

    [SerializeField]
    private CosmeticPurchaseManager hatCosmeticPurchaseManager, topHatCosmeticPurchaseManager, earsCosmeticPurchaseManager, spinnerCosmeticPurchaseManager;

    [SerializeField]
    private GogglesCosmeticManager gogglesCosmeticPurchaseManager;

    [SerializeField]
    private ColorCosmeticPurchaseManager redPurchaseManager, yellowPurchaseManager, greenPurchaseManager, bluePurchaseManager, purplePurchaseManager, brownPurchaseManager;

    [SerializeField]
    private PowerUpPurchaseManager powerUpPurchaseManager;




   // Start is called before the first frame update
    void Start()
    {
        LoadPreference();
    }

    /// <summary>
    /// This only sets the key; it reaches disk when ApplyPreferences or another PlayerPrefs.Save
    /// runs. int.Parse throws on non-integer text, which leaves the key and the labels unchanged.
    /// </summary>
    public void SavePreference()
    {
        string value = inputField.text;
        PlayerPrefs.SetInt(preferenceName, int.Parse(value));
        correspondingDisplay.text = value;
        // Gold and prestige also feed other displays. Gold updates the shop balance label, and a
        // new prestige level changes every power-up price, so all four shop labels are recomputed.
        if (preferenceName == "goldCount")
        {
            shopGoldDisplay.text = "Gold: " + value;
        }
        else if (preferenceName == "prestigeLevel")
        {
            powerUpPurchaseManager.UpdatePowerUpPurchaseText("SlowMotionPurchaseLevel");
            powerUpPurchaseManager.UpdatePowerUpPurchaseText("DoubleSpeedPurchaseLevel");
            powerUpPurchaseManager.UpdatePowerUpPurchaseText("DoublePointsPurchaseLevel");
            powerUpPurchaseManager.UpdatePowerUpPurchaseText("SuperPinchingPurchaseLevel");
        }
    }

    private void LoadPreference()
    {
        // Read as the int that SavePreference writes.
        string savedValue = PlayerPrefs.GetInt(preferenceName, 0).ToString();
        inputField.text = savedValue;
    }

    public void ApplyPreferences()
    {
        // PlayerPrefs.Save persists every pending key, not only the one this editor set.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ResetStats uses these member names verbatim as PlayerPrefs keys. Renaming a member resets a
    /// different key, and adding a member includes that key in the reset.
    /// </summary>
    private enum statsPreferenceNames
    {
        runsCount,
        goldCount,
        collectibleCount,
        pointsCount,
        goldHighscore,
        collectedHighscore,
        pointsHighscore,
        timeCount,
        timeHighscore,
        prestigeLevel,
        pointsUntilPrestige,
        SlowMotionPurchaseLevel,
        DoubleSpeedPurchaseLevel,
        DoublePointsPurchaseLevel,
        SuperPinchingPurchaseLevel,
        HatBought,
        HatEquipped,
        TopHatBought,
        TopHatEquipped,
        EarsBought,
        EarsEquipped,
        SpinnerBought,
        SpinnerEquipped,
        GogglesBought,
        GogglesEquipped,
        RedBought,
        RedEquipped,
        YellowBought,
        YellowEquipped,
        GreenBought,
        GreenEquipped,
        BlueBought,
        BlueEquipped,
        PurpleBought,
        PurpleEquipped,
        BrownBought,
        BrownEquipped,
    }

    public void ResetStats()
    {
        buttonClick.Play();
        foreach (string preferenceName in Enum.GetNames(typeof(statsPreferenceNames)))
        {
            // pointsUntilPrestige restarts at 10000, the same default PreferenceTracker shows for
            // a missing key. Every other key becomes 0, including the cosmetic bought and equipped
            // flags.
            if (preferenceName == "pointsUntilPrestige")
            {
                PlayerPrefs.SetInt(preferenceName, 10000);
            }
            else
            {
                PlayerPrefs.SetInt(preferenceName, 0); // You can customize the reset value here
            }

            PlayerPrefs.Save();
        }
        // Labels are set straight to the reset values rather than reread. The price of 20 is the
        // shop formula at level 0 with prestige 0.
        totalRuns.text = "0";
        totalGold.text = "0";
        totalCollectables.text = "0";
        totalPoints.text = "0";
        totalTime.text = "0";
        shopGoldDisplay.text = "Gold: 0";
        goldHighscore.text = "0";
        collectedHighscore.text = "0";
        pointsHighscore.text = "0";
        timeHighscore.text = "0";
        prestigeLevel.text = "0";
        slowMotionPurchaseText.text = "Slow-Mo: 20";
        doublePointsPurchaseText.text = "2x Points: 20";
        doubleSpeedPurchaseText.text = "2x Speed: 20";
        superPinchingPurchaseText.text = "Super Pinch: 20";
        pointsUntilPrestige.text = "10000";
        maxPowerUpLevelText.text = "0";
        // The cosmetic managers refresh only after every key above has been reset and saved, so
        // anything they read from PlayerPrefs is already reset.
        hatCosmeticPurchaseManager.UpdateCosmeticPurchaseText();
        hatCosmeticPurchaseManager.UpdateCosmeticImage();
        topHatCosmeticPurchaseManager.UpdateCosmeticPurchaseText();
        topHatCosmeticPurchaseManager.UpdateCosmeticImage();
        earsCosmeticPurchaseManager.UpdateCosmeticPurchaseText();
        earsCosmeticPurchaseManager.UpdateCosmeticImage();
        spinnerCosmeticPurchaseManager.UpdateCosmeticPurchaseText();
        spinnerCosmeticPurchaseManager.UpdateCosmeticImage();
        gogglesCosmeticPurchaseManager.UpdateCosmeticPurchaseText();
        gogglesCosmeticPurchaseManager.UpdateCosmeticImage();
        redPurchaseManager.UpdateCosmeticPurchaseText();
        redPurchaseManager.UpdateCosmeticImage();
        yellowPurchaseManager.UpdateCosmeticPurchaseText();
        yellowPurchaseManager.UpdateCosmeticImage();
        greenPurchaseManager.UpdateCosmeticPurchaseText();
        greenPurchaseManager.UpdateCosmeticImage();
        bluePurchaseManager.UpdateCosmeticPurchaseText();
        bluePurchaseManager.UpdateCosmeticImage();
        purplePurchaseManager.UpdateCosmeticPurchaseText();
        purplePurchaseManager.UpdateCosmeticImage();
        brownPurchaseManager.UpdateCosmeticPurchaseText();
        brownPurchaseManager.UpdateCosmeticImage();
    }
}
