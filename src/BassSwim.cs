using UnityEngine;

/// <summary>
/// Swims at a fixed speed along -z until a player enters the child detection zone, then steers
/// relative to the player and moves toward it.
/// </summary>
public class BassSwim : MonoBehaviour
{
    [SerializeField]
    private float swimSpeed = 15f; // Adjust swim speed as needed
    [SerializeField]
    private float rotationSpeed = 3f; // Adjust rotation speed as needed
    [SerializeField]
    private float pursuitSpeed = 20f; // Adjust the speed of pursuit when chasing the player
    private Rigidbody rb;
    public DetectionZone detection;
    Transform playerTransform;
    Quaternion targetRotation;

    void Awake()
    {
        rb = GetComponent<Rigidbody>(); // Get the Rigidbody component
        detection = GetComponentInChildren<DetectionZone>();
        playerTransform = null;
    }

    void Update()
    {
        if (detection.detectedColliders.Count > 0) // If player detected
        {
            // Only the first detected collider is followed; later entries are ignored until the
            // first one leaves.
            playerTransform = detection.detectedColliders[0].transform;
            Vector3 directionToPlayer = (playerTransform.position - transform.position); // Find the relative position between obj and player
            directionToPlayer.Normalize(); // Normalize the direction to ensure consistent speed
            // A positive dot means the fish already faces somewhat toward the player, a negative
            // dot means it faces away.
            float dot = Vector3.Dot(transform.forward.normalized, directionToPlayer); // Dot product to check object facing relative to the player object
            if (dot > 0) // Not facing player, but right direction, swim away in a different direction
            {
                targetRotation = (Quaternion.LookRotation(-directionToPlayer)); // Calculate the direction to look away from player
                targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, targetRotation.eulerAngles.z); // Keep object from tilting around X-axis
            }
            else if (dot < 0) // Not facing player and wrong direction, still twist towards player giving naturalistic face
            {
                targetRotation = (Quaternion.LookRotation(directionToPlayer)); // Calculate the direction to look towards the player
                targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, targetRotation.eulerAngles.z); // Keep object from tilting around X-axis
            }
            else // Correct direction, pursue player
            {
                // An exact dot of zero is rare with floats, so this branch almost never runs.
                targetRotation = (Quaternion.LookRotation(directionToPlayer));
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            // Velocity always points at the player whichever way the fish is turning, so it closes
            // in even while rotating to face away.
            rb.velocity = directionToPlayer * pursuitSpeed;  
        }
        else // Player not detected, swim normally
        {
            playerTransform = null;
            // -Vector3.forward is world -z, toward the oncoming player, whatever way the fish
            // faces.
            rb.velocity = -Vector3.forward * swimSpeed; // Move the object backward at a constant speed
        }
        
    }

}
