/*
 * Runs the goggles slot in the shop with the same PlayerPrefs scheme as the other cosmetic
 * buttons. "goldCount" is the shared wallet, one key marks the item bought, and another holds 0
 * (not owned), 1 (owned, not worn) or 2 (worn). PurchaseCosmetic charges on the first purchase and
 * toggles after that. Each change writes the key, saves, and then redraws the label, badge and
 * goggles model from storage. Toggling here never checks other cosmetics' keys, so equipping
 * goggles does not depend on what else is worn.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GogglesCosmeticManager : MonoBehaviour
{
    public int cosmeticCost = 100;
    public TMP_Text goldCountText;
    public TMP_Text totalGoldCountText;
    public TMP_Text cosmeticPurchaseText;
    public string cosmeticName = "Goggles";
    public GameObject cosmeticEquippedImage;
    public Image cosmeticImageDisabled;
    private int goldCount;
    private bool cosmeticBought;
    private bool cosmeticEquipped;
    /// <summary>
    /// Key for the bought flag (0 or 1); each cosmetic needs its own key.
    /// </summary>
    [SerializeField] private string cosmeticBoughtPreference;
    /// <summary>
    /// Key for the display state: 0 not owned, 1 owned but off, 2 worn.
    /// </summary>
    [SerializeField] private string cosmeticEquippedPreference;
    [SerializeField] private AudioSource purchaseSFX;
    [SerializeField] private AudioSource equipped;
    [SerializeField] private AudioSource unEquipped;
    [SerializeField] private AudioSource cantPurchase;
    public float targetOpacity = 0.75f;

    // 3D Models
    public GameObject gogglesModel;

    // Renderer
    private Renderer myRenderer;

    private void Start()
    {
        UpdateGoldCount();
        UpdateCosmeticPurchaseText();
        myRenderer = GetComponent<Renderer>();

        UpdateCosmeticImage();

    }

    private void UpdateGoldCount()
    {
        // Reads 0 when the key has never been written.
        goldCount = PlayerPrefs.GetInt("goldCount", 0);
        totalGoldCountText.text = goldCount.ToString();
        goldCountText.text = "Gold: " + goldCount.ToString();
    }

    public void UpdateCosmeticPurchaseText()
    {
        // Only the display key is read: 2 gives "Equipped", 1 gives "Bought", and anything else
        // gives the price, e.g. "Goggles: 100".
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
            cosmeticPurchaseText.text = cosmeticName + ": " + cosmeticCost;
        }
    }

    public void UpdateCosmeticImage()
    {
        // Unassigned or destroyed references test false and are skipped.
        if (cosmeticEquippedImage)
        {
            cosmeticEquippedImage.SetActive(IsCosmeticEquipped());
        }
        if (cosmeticImageDisabled)
        {
            cosmeticImageDisabled.enabled = !IsCosmeticEquipped();
        }

        // The model is shown only while the display key is 2.
        if (gogglesModel)
        {
            gogglesModel.SetActive(IsCosmeticEquipped());
        }
    }

    public void PurchaseCosmetic()
    {
        // Reloads the balance so the cost check uses stored gold.
        UpdateGoldCount();

        // A bought item only toggles, with no charge.
        if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 1)
        {
            ToggleCosmeticEquip();
        }
        else if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 0 && goldCount >= cosmeticCost)
        {
            // Reached when not bought and gold is at least the cost; 100 gold at a cost of 100
            // leaves 0.
            goldCount -= cosmeticCost;
            PlayerPrefs.SetInt("goldCount", goldCount);
            UpdateGoldCount();
            PlayerPrefs.SetInt(cosmeticEquippedPreference, 2);
            cosmeticBought = true;
            PlayerPrefs.SetInt(cosmeticBoughtPreference, cosmeticBought ? 1 : 0);
            // Saves the balance and both keys together.
            PlayerPrefs.Save();
            ToggleCosmeticEquip();
            purchaseSFX.Play();
            Debug.Log("Cosmetic Purchased: " + (cosmeticBought ? "Yes" : "No"));
        }
        else
        {
            // Also reached when the bought key holds a value other than 0 or 1.
            cantPurchase.Play();
            Debug.Log("Insufficient Gold to Purchase Cosmetic");
        }

        UpdateGoldCount();
    }

    public void ToggleCosmeticEquip()
    {
        // Re-reads storage so the bool matches the key; PlayEquipSFX reads it later.
        cosmeticEquipped = IsCosmeticEquipped();

        if (cosmeticEquipped)
        {
            UnEquipCosmetic();
        }
        else
        {
            // Equips without looking at any other cosmetic's key.
            EquipCosmetic();
        }
    }

    public bool IsCosmeticEquipped()
    {
        if (PlayerPrefs.GetInt(cosmeticEquippedPreference, 0) == 2)
        {
            return true;
        }

        return false;
    }

    private void EquipCosmetic()
    {
        cosmeticEquipped = true;
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 2);
        PlayerPrefs.Save();
        UpdateCosmeticImage();
        UpdateCosmeticPurchaseText();
        PlayEquipSFX();

        Debug.Log("Cosmetic Equipped: Yes");
    }

    private void UnEquipCosmetic()
    {
        cosmeticEquipped = false;
        // 1 keeps the goggles owned, so the label shows "Bought".
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 1);
        PlayerPrefs.Save();
        UpdateCosmeticImage();
        UpdateCosmeticPurchaseText();
        PlayEquipSFX();

        Debug.Log("Cosmetic UnEquipped: Yes");
    }

    /// <summary>
    /// Resets this item to unowned; gold is not added back.
    /// </summary>
    public void UnPurchaseCosmetic()
    {
        PlayerPrefs.SetInt(cosmeticBoughtPreference, 0);
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 0);
        PlayerPrefs.Save();
        UpdateCosmeticPurchaseText();
        UpdateCosmeticImage();
    }

    /// <summary>
    /// Uses the cosmeticEquipped field, which the caller sets first.
    /// </summary>
    private void PlayEquipSFX()
    {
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
