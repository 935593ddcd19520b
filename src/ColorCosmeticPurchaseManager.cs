using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The cosmeticEquippedPreference value means 0 not bought, 1 bought, 2 equipped;
/// cosmeticBoughtPreference holds 0 or 1.
/// </summary>
public class ColorCosmeticPurchaseManager : MonoBehaviour
{
    public int cosmeticCost = 100;
    public string cosmeticName = "ENTER NAME";

    // Text that relates to gold
    public TMP_Text goldCountText;
    public TMP_Text totalGoldCountText;
    public TMP_Text cosmeticPurchaseText;
    public UnityEngine.UI.Image cosmeticEquippedImage;
    public UnityEngine.UI.Image cosmeticImageDisabled;

    // Variables for purchasing
    private int goldCount;
    private bool cosmeticBought;
    private bool cosmeticEquipped;
    [SerializeField]
    private string cosmeticBoughtPreference;
    [SerializeField]
    private string cosmeticEquippedPreference;

    //Audio
    [SerializeField]
    private AudioSource purchaseSFX;
    [SerializeField]
    private AudioSource equipped;
    [SerializeField]
    private AudioSource unEquipped;
    [SerializeField]
    private AudioSource cantPurchase;

    // Changing colors
    public Renderer crawfishRenderer;
    public Renderer baseColorCrawfishRenderer;
    public bool isAnimatedModel;
    private Color originalColor;

    // Cosmetic models
    public GameObject ballCapModel;
    public GameObject topHatModel;
    public GameObject earsModel;
    public GameObject spinnerModel;
    public GameObject gogglesModel;

    // Call this functions in the character info screen, since you need the reference the model
    void Start()
    {
        //Check if the HatEquipped integer is 2, which means the player has equipped the ball cap
        if (ballCapModel) {
            ballCapModel.SetActive(PlayerPrefs.GetInt("HatEquipped", 0) == 2);
        }

        if (topHatModel) {
            topHatModel.SetActive(PlayerPrefs.GetInt("TopHatEquipped", 0) == 2);
        }

        if (earsModel) {
            earsModel.SetActive(PlayerPrefs.GetInt("EarsEquipped", 0) == 2);
        }

        if (spinnerModel) {
            spinnerModel.SetActive(PlayerPrefs.GetInt("SpinnerEquipped", 0) == 2);
        }

        if (gogglesModel) {
            gogglesModel.SetActive(PlayerPrefs.GetInt("GogglesEquipped", 0) == 2);
        }

        // Taken from the base renderer so that unequipping every colour can restore it.
        originalColor = baseColorCrawfishRenderer.material.color;

        // Update gold count text
        UpdateGoldCount();

        // Update cosmetic purchase text
        UpdateCosmeticPurchaseText();

        // Check if shop item is active, if so, put a highlight around it
        UpdateCosmeticImage();
    }

    private void UpdateGoldCount()
    {
        goldCount = PlayerPrefs.GetInt("goldCount", 0);
        totalGoldCountText.text = goldCount.ToString();
        goldCountText.text = "Gold: " + goldCount.ToString();
    }

    public void UpdateCosmeticPurchaseText()
    {
        if (PlayerPrefs.GetInt(cosmeticEquippedPreference, 0) == 2)
        {
            cosmeticPurchaseText.text = cosmeticName + ": Equipped"; 
        }

        else if (PlayerPrefs.GetInt(cosmeticEquippedPreference, 0) == 1)
        {
            cosmeticPurchaseText.text = cosmeticName + ": Bought"; 
        }

        else
        {
            cosmeticPurchaseText.text = cosmeticName + ": " + cosmeticCost.ToString();
        }
    }

    public void UpdateCosmeticImage()
    {
        if (cosmeticEquippedImage)
        {
            cosmeticEquippedImage.enabled = IsCosmeticEquipped();
        }

        if (cosmeticImageDisabled)
        {
            cosmeticImageDisabled.enabled = !IsCosmeticEquipped();
        }

        // Checks the colours in a fixed order, so if more than one were equipped the first one
        // listed would win.
        if (crawfishRenderer)
        {
            if (PlayerPrefs.GetInt("RedEquipped", 0) == 2)
            {
                crawfishRenderer.material.color = Color.red;
            }

            else if (PlayerPrefs.GetInt("YellowEquipped", 0) == 2)
            {
                // Components above 1 are allowed, so this brightens the material rather than
                // tinting it.
                crawfishRenderer.material.color = new Color(2, 2, 2, 1);
            }

            else if (PlayerPrefs.GetInt("GreenEquipped", 0) == 2)
            {
                crawfishRenderer.material.color = Color.green;
            }

            else if (PlayerPrefs.GetInt("BlueEquipped", 0) == 2)
            {
                crawfishRenderer.material.color = Color.blue;
            }

            else if (PlayerPrefs.GetInt("PurpleEquipped", 0) == 2)
            {
                crawfishRenderer.material.color = new Color(0.375f, 0, 1, 1);
            }

            else if (PlayerPrefs.GetInt("BrownEquipped", 0) == 2)
            {
                crawfishRenderer.material.color = new Color(0.3113208f, 0.3113208f, 0.3113208f, 1);
            }

            else
            {
                crawfishRenderer.material.color = originalColor;
            }
        }
    }

    // Call this method when the player clicks the "Buy Color" button
    public void PurchaseCosmetic()
    {
        // Update Gold Count
        UpdateGoldCount();

        // If purchased alresdy
        if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 1) {
            // Toggle Cosmetic
            ToggleCosmeticEquip();
        }

        // Check if player has enough gold
        else if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 0 && goldCount >= cosmeticCost)
        {
            // Deduct gold cost
            goldCount -= cosmeticCost;

            // Update player prefs
            PlayerPrefs.SetInt("goldCount", goldCount);

            // Update gold count
            UpdateGoldCount(); 

            // Mark cosmetic as bought, so the toggle below equips it
            PlayerPrefs.SetInt(cosmeticEquippedPreference, 1);

            // Set the bool value to true
            cosmeticBought = true;

            // Save the updated bool variable to PlayerPrefs
            PlayerPrefs.SetInt(cosmeticBoughtPreference, cosmeticBought ? 1 : 0);
            // Saved before equipping so that gold and ownership are stored even if equipping is
            // refused.
            PlayerPrefs.Save();

            // Equip cosmetic automatically
            ToggleCosmeticEquip();

            // Play purchase sound
            purchaseSFX.Play();

            Debug.Log("Cosmetic Purchased: " + (cosmeticBought ? "Yes" : "No"));
        }

        else
        {
            // Play cannot buy sound
            cantPurchase.Play();
            Debug.Log("Insufficient Gold to Purchase Cosmetic");
        }

        // Update the gold count text
        UpdateGoldCount();
    }

    /// <summary>
    /// Unequips if equipped; otherwise equips only when no other colour preference is at 2.
    /// </summary>
    public void ToggleCosmeticEquip() {
        cosmeticEquipped = IsCosmeticEquipped();

        if (cosmeticEquipped) {
            // Unequip the cosmetic
            UnEquipCosmetic();
        } else {
            // Check if another cosmetic is equipped
            if (AnotherCosmeticEquipped()) {
                cantPurchase.Play();
                Debug.Log("Cannot equip more than one cosmetic at a time.");
            } else {
                // Equip the cosmetic
                EquipCosmetic();
            }
        }
    }

    public bool IsCosmeticEquipped() {
        if (PlayerPrefs.GetInt(cosmeticEquippedPreference, 0) == 2) {
            return true;
        }

        return false;
    }

    private void EquipCosmetic() {
        // Set the cosmetic equipped status to true
        cosmeticEquipped = true;
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 2);
        PlayerPrefs.Save();

        // Change Image
        UpdateCosmeticImage();

        // Change text
        UpdateCosmeticPurchaseText();

        PlayEquipSFX();

        Debug.Log("Cosmetic Equipped: Yes");
    }

    private void UnEquipCosmetic() {
        // Set the cosmetic equipped status to false
        cosmeticEquipped = false;
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 1);
        PlayerPrefs.Save();

        // Change Image
        UpdateCosmeticImage();

        // Change text
        UpdateCosmeticPurchaseText();

        PlayEquipSFX();

        Debug.Log("Cosmetic UnEquipped: Yes");
    }

    /// <summary>
    /// Checks only the colour keys, so hats never block a colour or each other through this check.
    /// </summary>
    private bool AnotherCosmeticEquipped() {
        // Check if any other cosmetic is equipped
        foreach (string preference in GetAllCosmeticPreferences()) {
            if (preference != cosmeticEquippedPreference && PlayerPrefs.GetInt(preference, 0) == 2) {
                return true;
            }
        }

        return false;
    }

    private IEnumerable<string> GetAllCosmeticPreferences() {
        // Return a list of all the different cosmetic preferences
        yield return "RedEquipped";
        yield return "YellowEquipped";
        yield return "GreenEquipped";
        yield return "BlueEquipped";
        yield return "PurpleEquipped";
        yield return "BrownEquipped";
    }

    /// <summary>
    /// Resets both keys to 0 and returns no gold.
    /// </summary>
    public void UnPurchaseCosmetic() {
        // Reset the cosmetic equipped status
        PlayerPrefs.SetInt(cosmeticBoughtPreference, 0);
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 0);
        PlayerPrefs.Save();

        // Change text
        UpdateCosmeticPurchaseText();

        // Change Image
        UpdateCosmeticImage();
    }

    private void PlayEquipSFX() {

        // Picks the sound from cosmeticEquipped, so the equip and unequip methods must set it
        // before calling here.
        if (cosmeticEquipped)
        {
            equipped.Play();
        }

        else
        {
            unEquipped.Play();
        }
    }
}
