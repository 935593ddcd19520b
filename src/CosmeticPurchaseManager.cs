/*
 * Runs one shop slot for a head cosmetic and keeps all of its lasting state in PlayerPrefs. The
 * shared "goldCount" key is the wallet, and two keys set per instance in the Inspector hold
 * whether the item is bought and how it is shown. The display key uses 0 for not owned, 1 for
 * owned but not worn, and 2 for worn. The label, the equipped badge and the attached models are
 * all redrawn from that key, not from the private bools. PurchaseCosmetic is the button entry
 * point: it spends gold on the first purchase and afterwards hands off to ToggleCosmeticEquip,
 * which will not equip while another listed key reads 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class CosmeticPurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Price in gold; it is also the label text while the display key is 0.
    /// </summary>
    public int cosmeticCost = 100;
    public TMP_Text goldCountText;
    public TMP_Text totalGoldCountText;
    public TMP_Text cosmeticPurchaseText;
    public string cosmeticName = "ENTER NAME";
    public GameObject cosmeticEquippedImage;
    public Image cosmeticImageDisabled;
    /// <summary>
    /// Cached copy of the "goldCount" preference, reloaded by UpdateGoldCount before each purchase
    /// check.
    /// </summary>
    private int goldCount;
    private bool cosmeticBought;
    private bool cosmeticEquipped;
    /// <summary>
    /// PlayerPrefs key for the bought flag (0 or 1); each cosmetic instance needs its own key.
    /// </summary>
    [SerializeField] private string cosmeticBoughtPreference;
    /// <summary>
    /// PlayerPrefs key for the 0/1/2 display state; AnotherCosmeticEquipped only looks at the keys
    /// listed in GetAllCosmeticPreferences.
    /// </summary>
    [SerializeField] private string cosmeticEquippedPreference;
    [SerializeField] private AudioSource purchaseSFX;
    [SerializeField] private AudioSource equipped;
    [SerializeField] private AudioSource unEquipped;
    [SerializeField] private AudioSource cantPurchase;
    public float targetOpacity = 0.75f;

    // 3D Models
    public GameObject ballCapModel;
    public GameObject topHatModel;
    public GameObject earsModel;
    public GameObject spinnerModel;
    public bool isAnimatedModel = false;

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
        // A key that was never written reads as 0, so a fresh install starts with no gold.
        goldCount = PlayerPrefs.GetInt("goldCount", 0);
        totalGoldCountText.text = goldCount.ToString();
        goldCountText.text = "Gold: " + goldCount.ToString();
    }

    public void UpdateCosmeticPurchaseText()
    {
        // The label follows the display key alone: 2 gives "Equipped", 1 gives "Bought", and
        // anything else, including the default 0, gives the price, e.g. "ENTER NAME: 100".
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
        // Unity objects test false when unassigned or destroyed, so each optional reference is
        // skipped instead of throwing.
        if (cosmeticEquippedImage)
        {
            cosmeticEquippedImage.SetActive(IsCosmeticEquipped());
        }
        if (cosmeticImageDisabled)
        {
            cosmeticImageDisabled.enabled = !IsCosmeticEquipped();
        }

        // Every assigned model is switched by this instance's key, so each model follows this one
        // cosmetic's state.
        if (ballCapModel)
        {
            ballCapModel.SetActive(IsCosmeticEquipped());
        }
        if (topHatModel)
        {
            topHatModel.SetActive(IsCosmeticEquipped());
        }
        if (earsModel)
        {
            earsModel.SetActive(IsCosmeticEquipped());
        }
        if (spinnerModel)
        {
            spinnerModel.SetActive(IsCosmeticEquipped());
        }
    }


    public void UpdateCosmeticModelTransparency()
    {
        Color color = myRenderer.material.color;
        float newOpacity = Mathf.Lerp(color.a, targetOpacity, Time.deltaTime);
        myRenderer.material.color = new Color(color.r, color.g, color.b, newOpacity);
    }

    public void PurchaseCosmetic()
    {
        // Gold is reloaded first so the affordability test uses the stored balance, not a stale
        // cache.
        UpdateGoldCount();

        // If the item is already bought, the button acts as an equip/unequip toggle and no gold is
        // spent.
        if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 1)
        {
            ToggleCosmeticEquip();
        }
        else if (PlayerPrefs.GetInt(cosmeticBoughtPreference, 0) == 0 && goldCount >= cosmeticCost)
        {
            // Reached only when the bought key is 0 and gold is at least the cost; with 100 gold
            // and a cost of 100, the purchase goes through and leaves 0.
            goldCount -= cosmeticCost;
            PlayerPrefs.SetInt("goldCount", goldCount);
            UpdateGoldCount();
            PlayerPrefs.SetInt(cosmeticEquippedPreference, 2);
            cosmeticBought = true;
            PlayerPrefs.SetInt(cosmeticBoughtPreference, cosmeticBought ? 1 : 0);
            // Writes the new balance and both keys to disk.
            PlayerPrefs.Save();
            ToggleCosmeticEquip();
            purchaseSFX.Play();
            Debug.Log("Cosmetic Purchased: " + (cosmeticBought ? "Yes" : "No"));
        }
        else
        {
            // Reached when gold is short, and also when the bought key holds any value other than
            // 0 or 1.
            cantPurchase.Play();
            Debug.Log("Insufficient Gold to Purchase Cosmetic");
        }

        UpdateGoldCount();
    }

    public void ToggleCosmeticEquip()
    {
        // Re-reads the key so the cached bool matches storage before choosing a direction;
        // PlayEquipSFX later depends on this bool.
        cosmeticEquipped = IsCosmeticEquipped();

        if (cosmeticEquipped)
        {
            UnEquipCosmetic();
        }
        else
        {
            // Only equipping is blocked; unequipping never looks at other cosmetics.
            if (AnotherCosmeticEquipped())
            {
                cantPurchase.Play();
                Debug.Log("Cannot equip more than one cosmetic at a time.");
                return;
            }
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

    /// <summary>
    /// Sets 1, not 0, so the cosmetic stays owned and the label reads "Bought".
    /// </summary>
    private void UnEquipCosmetic()
    {
        cosmeticEquipped = false;
        PlayerPrefs.SetInt(cosmeticEquippedPreference, 1);
        PlayerPrefs.Save();
        UpdateCosmeticImage();
        UpdateCosmeticPurchaseText();
        PlayEquipSFX();

        Debug.Log("Cosmetic UnEquipped: Yes");
    }

    private bool AnotherCosmeticEquipped()
    {
        foreach (var preference in GetAllCosmeticPreferences())
        {
            // Skips this instance's own key, so only a different listed key reading 2 counts as a
            // conflict.
            if (preference != cosmeticEquippedPreference && PlayerPrefs.GetInt(preference, 0) == 2)
            {
                return true;
            }
        }

        return false;
    }

    private IEnumerable<string> GetAllCosmeticPreferences()
    {
        // Fixed list; a cosmetic whose key is not here is ignored by the one-at-a-time check.
        return new[]
        {
            "HatEquipped",
            "TopHatEquipped",
            "EarsEquipped",
            "SpinnerEquipped"
        };
    }

    /// <summary>
    /// Clears ownership and display state for this cosmetic only; the gold spent on it is not added
    /// back to "goldCount".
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
    /// Picks the sound from the cosmeticEquipped field, so callers set that field before calling.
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
