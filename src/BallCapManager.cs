using UnityEngine;

/// <summary>
/// Shows this cap only while the saved equipped ID is 2, read once at Start.
/// </summary>
public class BallCapManager : MonoBehaviour
{
    [SerializeField]
    private string cosmeticEquippedPreference;  //PlayerPrefs string that stores the currently equipped item
    // Start is called before the first frame update
    void Start()
    {
        UpdateCosmeticVisibility(); //Determine which cosmetic item should be shown
    }

    //Show the cosmetic that the saved PlayerPrefs value shows
    private void UpdateCosmeticVisibility()
    {
        // When nothing is saved the default ID 1 is used, so the cap starts hidden.
        int equippedItemID = PlayerPrefs.GetInt(cosmeticEquippedPreference, 1);     //1 is the Default Cosmetic ID

        if (equippedItemID == 2)    //ID of the cosmetic item this object specifically represents
        {
            // Deactivating this object stops its own scripts, so the check does not run again
            // until something reactivates it.
            gameObject.SetActive(true);     //Show if current item ID is 2
        }
        else
        {
            gameObject.SetActive(false);    //Hide if current item is not 2
        }
    }
}
