using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows four hearts, each standing for 25 health.
/// </summary>
public class PlayerHealthUI : MonoBehaviour
{
    public int currentHealth;
    public Image heartPrefab;
    public Transform heartsParent;
    private Image[] hearts;
    public Damageable playerDamageable;

    void Start()
    {
        InitializeHearts();
    }

    void InitializeHearts()
    {
        hearts = new Image[4];
        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i] = Instantiate(heartPrefab, heartsParent);
            // Hearts are spaced 100 units apart starting at x = 100.
            hearts[i].rectTransform.localPosition = new Vector3((i+1) * 100, 0, 0);
        }

        currentHealth = playerDamageable.maxHealth;
    }

    void Update()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // Heart i stands for health from i*25 to (i+1)*25 and shows while health is above
            // i*25, e.g. health 60 shows hearts 0, 1 and 2.
            if(i * 25 >= playerDamageable.health) {
                hearts[i].enabled = false;
            } else {
                hearts[i].enabled = true;
            }
        }
    }

}
