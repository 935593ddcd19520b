using UnityEngine;

public class BassHooked : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("FishHook"))
        {
            // Damage of 100 is used so that one hook contact ends the fish regardless of its
            // remaining health.
            gameObject.GetComponent<Damageable>().Hit(100, Vector3.zero); //large damage to reset weapon position and destroy fish
        }
    }
}
