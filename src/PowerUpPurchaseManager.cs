/*
 * Runs the shop's four power-up upgrades against a gold balance. Each upgrade's level and the gold
 * are integers kept in PlayerPrefs under named keys. Each public Purchase method forwards its key
 * to PurchasePowerUp, which reloads gold, prices the next level, spends the gold and raises the
 * level. It then refreshes the gold label, that power-up's price label and the PowerUpReset
 * max-level display. The price formula appears in both the label code and the purchase code: 20,
 * plus 10 per level bought, minus 5 per prestige level, clamped to 1..120, where 120 is read as
 * maxed out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerUpPurchaseManager : MonoBehaviour
{

    /// <summary>
    /// Price at level 0 with no prestige. PowerUpReset has its own basePowerUpCost and repeats the
    /// formula, so the shop labels disagree if the two values differ.
    /// </summary>
    private int basePowerUpCost = 20;

    public TMP_Text goldCountText;
    public TMP_Text slowMotionPurchaseText;
    public TMP_Text doublePointsPurchaseText;
    public TMP_Text doubleSpeedPurchaseText;
    public TMP_Text superPinchingPurchaseText;

    /// <summary>
    /// Cached copy of the saved gold. PurchasePowerUp reloads it first, so changes made to the
    /// goldCount key elsewhere are picked up.
    /// </summary>
    private int goldCount;

    [SerializeField]
    private PowerUpReset powerUpReset;

    [SerializeField]
    private AudioSource purchaseSFX, cantPurchaseSFX;


    // Start is called before the first frame update
    void Start()
    {
        UpdateGoldCount();
        UpdatePowerUpPurchaseText("SlowMotionPurchaseLevel");
        UpdatePowerUpPurchaseText("DoubleSpeedPurchaseLevel");
        UpdatePowerUpPurchaseText("DoublePointsPurchaseLevel");
        UpdatePowerUpPurchaseText("SuperPinchingPurchaseLevel");
    }

    public void UpdateGoldCount()
    {
        // Load the gold preference
        goldCount = PlayerPrefs.GetInt("goldCount", 0);
        goldCountText.text = "Gold: " + goldCount.ToString();
    }

    public void UpdatePowerUpPurchaseText(string purchaseLevelKey)
    {
        // Example: level 3 with prestige 2 gives 20 + 30 - 10 = 40. Level 10 with no prestige
        // reaches 120 and shows MAX. Prestige raises the level needed for MAX: prestige 4 needs
        // level 12. A key that matches none of the branches below changes no label.
        int powerUpCost = Mathf.Clamp(basePowerUpCost + PlayerPrefs.GetInt(purchaseLevelKey, 0) * 10 - (PlayerPrefs.GetInt("prestigeLevel", 0) * 5), 1, 120);
        if (purchaseLevelKey == "SlowMotionPurchaseLevel")
        {
            if (powerUpCost >= 120)
            {
                slowMotionPurchaseText.text = "Slow-Mo: MAX";
                return;
            }
            slowMotionPurchaseText.text = "Slow-Mo: " + powerUpCost.ToString();
        }
        else if (purchaseLevelKey == "DoubleSpeedPurchaseLevel")
        {
            if (powerUpCost >= 120)
            {
                doubleSpeedPurchaseText.text = "2x Speed: MAX";
                return;
            }
            doubleSpeedPurchaseText.text = "2x Speed: " + powerUpCost.ToString();

        }
        else if (purchaseLevelKey == "DoublePointsPurchaseLevel")
        {
            if (powerUpCost >= 120)
            {
                doublePointsPurchaseText.text = "2x Points: MAX";
                return;
            }
            doublePointsPurchaseText.text = "2x Points: " + powerUpCost.ToString();

        }
        else if (purchaseLevelKey == "SuperPinchingPurchaseLevel")
        {
            if (powerUpCost >= 120)
            {
                superPinchingPurchaseText.text = "Super Pinch: MAX";
                return;
            }
            superPinchingPurchaseText.text = "Super Pinch: " + powerUpCost.ToString();

        }
    }

    public void PurchaseDoublePoints()
    {
        PurchasePowerUp("DoublePointsPurchaseLevel");
    }

    public void PurchaseDoubleSpeed()
    {
        PurchasePowerUp("DoubleSpeedPurchaseLevel");
    }

    public void PurchaseSlowMotion()
    {
        PurchasePowerUp("SlowMotionPurchaseLevel");
    }

    public void PurchaseSuperPinching()
    {
        PurchasePowerUp("SuperPinchingPurchaseLevel");
    }

    // Method to purchase power-up
    private void PurchasePowerUp(string purchaseLevelKey)
    {
        // Update gold count
        UpdateGoldCount();

        // This is the same formula as the label. The clamp makes 120 the ceiling, so a cost below
        // 120 is what allows another level.
        int powerUpCost = Mathf.Clamp(basePowerUpCost + PlayerPrefs.GetInt(purchaseLevelKey, 0) * 10 - (PlayerPrefs.GetInt("prestigeLevel", 0) * 5), 1, 120);

        // Check if player has enough gold and not already at max powerup level
        if (goldCount >= powerUpCost && powerUpCost < 120)
        {
            // Deduct gold
            goldCount -= powerUpCost;
            // Save new gold count
            PlayerPrefs.SetInt("goldCount", goldCount);

            // Increment the corresponding purchase level
            int purchaseLevel = PlayerPrefs.GetInt(purchaseLevelKey, 0);
            purchaseLevel++;
            // Save the updated purchase level
            PlayerPrefs.SetInt(purchaseLevelKey, purchaseLevel);
            // Writes the new gold and the new level to disk before the UI is refreshed.
            PlayerPrefs.Save();

            UpdateGoldCount();
            // Update power-up purchase text
            UpdatePowerUpPurchaseText(purchaseLevelKey);

            // Update power-up reset UI to show max level
            powerUpReset.LoadPreference();
            purchaseSFX.Play();
            Debug.Log("Power-Up Purchased: " + purchaseLevelKey + " Level " + purchaseLevel);
        }
        else
        {
            cantPurchaseSFX.Play();
            Debug.Log("Insufficient Gold to Purchase Power-Up or Max Powerup Level Reached");
        }
    }

}
