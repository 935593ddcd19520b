/*
 * Raises the static OnCollectedGold event and destroys itself when a Player-tagged collider enters
 * its trigger.
 */
using UnityEngine;

public class GoldCollectable : MonoBehaviour
{
    public static  event System.Action OnCollectedGold;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            OnCollectedGold?.Invoke();
            Destroy(gameObject);
        }
    }

}
