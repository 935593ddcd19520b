using UnityEngine;

/// <summary>
/// Spins in place and disappears when the player touches it; it needs a trigger collider.
/// </summary>
public class GoldFlakeSpin : MonoBehaviour
{
    public float rotationSpeed = 240f;

    void Update()
    {
        // Rotate the gold flake over time
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Check if the player collides with the gold flake
        if (other.CompareTag("Player"))
        {
            CollectGoldFlake();
        }
    }

    void CollectGoldFlake()
    {
        Debug.Log("Gold flake collected!");

        // Destroy the gold flake GameObject
        Destroy(gameObject);
    }
}
