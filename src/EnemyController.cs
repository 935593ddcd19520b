using UnityEngine;

/// <summary>
/// Only turns gravity off on its Rigidbody; it does nothing per frame or on collision.
/// </summary>
public class EnemyController : MonoBehaviour
{
    private Rigidbody rb;
    /// <summary>
    /// movementArea is never read.
    /// </summary>
    private Vector3 movementArea = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>(); // Get the Rigidbody component
        rb.useGravity = false; // Disable gravity
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        
    }
}
