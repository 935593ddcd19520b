using UnityEngine;

/// <summary>
/// Circles above the player while the player is away from the water line, and switches into a swoop
/// when the player is near it.
/// </summary>
public class SeagullController : MonoBehaviour
{
    public UnderwaterPlayerController target; // Reference to the player

    /// <summary>
    /// Only the height of this box's bounds is used as the water line's y value, not its position.
    /// </summary>
    [SerializeField]
    private BoxCollider waterLine;
    public float flyingSpeed = 5f; // Speed of flying movement
    public float hoveringHeight = 5f; // Height above the player while hovering
    public float swoopSpeed = 10f; // Speed of swooping towards the player
    public float grabDistance = 2f; // Distance to grab the player's position
    public float circleRadius = 5f; // Radius of the circular movement
    public float rotationSpeed = 30f; // Speed of rotation around the player during swoop

    private bool isSwooping = false;
    private float angle = 0f;

    void Update()
    {
        if (isSwooping)
        {
            Swoop();
        }
        else
        {
            Hover();
        }
    }

    // Hover above the player's position
    void Hover()
    {
        // Hover right above the player
        Vector3 hoveringPosition = new Vector3(target.transform.position.x, target.transform.position.y + hoveringHeight, target.transform.position.z);

        // If the player is more than 5 units away from the water line height, seagull will circle around the area above the player
        if (System.Math.Abs(target.transform.position.y - waterLine.bounds.size.y) > 5f)
        {
            isSwooping = false;

            // angle is in radians; rotationSpeed is in degrees a second.
            float newX = target.transform.position.x + Mathf.Cos(angle) * circleRadius;
            float newZ = target.transform.position.z + Mathf.Sin(angle) * circleRadius;

            Vector3 circlePosition = new Vector3(newX, target.transform.position.y + hoveringHeight, newZ);
            transform.position = Vector3.Lerp(transform.position, circlePosition, flyingSpeed * Time.deltaTime);

            // The seagull faces the circle point it flies toward.
            Vector3 directionToCircle = (circlePosition - transform.position).normalized;

            if (directionToCircle != Vector3.zero)
            {
                Quaternion rotation = Quaternion.LookRotation(directionToCircle);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
            }

            // Rotate around the player's position while circling

            RotateAround(target.transform.position);

            // Update angle for circular movement
            angle += rotationSpeed * Mathf.Deg2Rad * Time.deltaTime;

            // A third rotation step runs after the Slerp and RotateAround, so the final facing
            // blends all three.
            RotateTowards(hoveringPosition);
        }
        else    // Otherwise, the seagull will swoop the player
        {
            // Near the water line the seagull eases straight to the player's position and enters
            // swoop mode for the next frame.
            hoveringPosition = target.transform.position;

            transform.position = Vector3.Lerp(transform.position, hoveringPosition, flyingSpeed * Time.deltaTime);

            isSwooping = true;
        }
        
    }

    // Swoop towards the player's position
    void Swoop()
    {
        // The seagull exits swoop mode if the player is away from the water line height
        if (System.Math.Abs(target.transform.position.y - waterLine.bounds.size.y) > 5f)
        {
            // Leaving swoop mode still finishes this frame's swoop movement before Hover takes
            // over on the next frame.
            isSwooping = false;
        }

        // Hover right above the player
        Vector3 hoveringPosition = new Vector3(target.transform.position.x, target.transform.position.y+ 1, target.transform.position.z);
        // MoveTowards keeps the swoop at a steady swoopSpeed units per second.
        transform.position = Vector3.MoveTowards(transform.position, hoveringPosition, swoopSpeed * Time.deltaTime);

        RotateTowards(hoveringPosition);
        // Check if the seagull is close enough to grab the player's position
        if (Vector3.Distance(transform.position, hoveringPosition) < grabDistance)
        {
            GrabPlayer();
        }
    }

    // Rotate around a specified point
    void RotateAround(Vector3 point)
    {
        // Rotate around the specified point (player's position)
        transform.RotateAround(point, Vector3.up, rotationSpeed * Time.deltaTime);
    }

    // Grab the player's position
    void GrabPlayer()
    {
        Debug.Log("Seagull grabbed the player!");
        // Grabbing only resets the state; if the player is still near the water line, Hover starts
        // a new swoop on the next frame.
        isSwooping = false; // Change back to normal behavior after grabbing
    }

    void RotateTowards(Vector3 targetPosition)
    {
        // Calculate the direction towards the target position
        Quaternion targetRotation = Quaternion.LookRotation(targetPosition - transform.position);

        // Rotate the seagull towards the target position
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        // Check if the collider that entered the trigger has the "Player" tag
        if (other.CompareTag("Player"))
        {
            // Trigger contact starts a swoop when the player is near the water line, as in Hover.
            if (System.Math.Abs(target.transform.position.y - waterLine.bounds.size.y) <= 5f)
            {
                isSwooping = true;
            }

        }
    }
}
