using UnityEngine;

public class PinchController : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, since a Bass trigger dereferences it with no null check.
    /// </summary>
    public PowerUpController powerUpController;
    public int damageAmount = 100; // Adjust this value as needed for the amount of damage to the bass

    /// <summary>
    /// Damages a Bass only while super pinch is active, and only if the Bass has a live Damageable.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bass"))
        {
            Damageable bassDamageable = other.GetComponent<Damageable>();

            if (bassDamageable != null && bassDamageable.IsAlive && powerUpController.IsSuperPinchActive())
            {
                bassDamageable.Hit(damageAmount, Vector3.zero);
            }
        }
    }
}
