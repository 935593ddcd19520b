/*
 * Applies the player's equipped colour once at scene start by tinting the renderer's material from
 * saved PlayerPrefs flags.
 */
using UnityEngine;
using TMPro;

public class PlayerColorController : MonoBehaviour
{
    [SerializeField] private Renderer crawfishRenderer;
    
    // Start is called before the first frame update
    void Start()
    {
        // The flags are checked in this fixed order and only the value 2 counts, so if several
        // keys read 2 the earliest one wins. A missing key reads 0 and is skipped, and with none
        // at 2 the material keeps its colour.
        if(PlayerPrefs.GetInt("RedEquipped", 0) == 2) {
            crawfishRenderer.material.color = Color.red;
        } else if(PlayerPrefs.GetInt("YellowEquipped", 0) == 2) {
            crawfishRenderer.material.color = new Color(3f, 3f, 3f, 1f);
        } else if(PlayerPrefs.GetInt("GreenEquipped", 0) == 2) {
            crawfishRenderer.material.color = Color.green;
        } else if(PlayerPrefs.GetInt("BlueEquipped", 0) == 2) {
            crawfishRenderer.material.color = Color.blue;
        } else if(PlayerPrefs.GetInt("PurpleEquipped", 0) == 2) {
            crawfishRenderer.material.color = new Color(0.375f, 0f, 1f, 1f);
        } else if(PlayerPrefs.GetInt("BrownEquipped", 0) == 2) {
            crawfishRenderer.material.color = new Color(0.3113208f, 0.3113208f, 0.3113208f, 1f);
        }
    }
}
