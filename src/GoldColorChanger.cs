/*
 * Tints this object's material each frame from the shared "GoldType" preference: 2 gives blue, 1
 * gives red, and anything else gives yellow. Start resets the key to 0, so a scene begins at the
 * base tint.
 */
using UnityEngine;

public class GoldColorChanger : MonoBehaviour
{
    private Material material;


    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so tinting leaves other
        // objects alone.
        material = GetComponent<Renderer>().material;
        PlayerPrefs.SetInt("GoldType", 0); 
        PlayerPrefs.Save();
    }

    void Update()
    {
        if (material != null)
        {
            int colorType = PlayerPrefs.GetInt("GoldType", 0);

            if (colorType == 2)
            {
                material.color = Color.blue;
                
            }
            else if (colorType == 1)
            {
                material.color = Color.red; 
            }
            else
            {
                material.color = Color.yellow; 
            }
        }
    }
}
