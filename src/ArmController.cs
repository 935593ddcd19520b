using UnityEngine;

/// <summary>
/// Moves the arms toward the player once the down key has been held long enough, and otherwise
/// keeps them hovering above the player.
/// </summary>
public class ArmController : MonoBehaviour
{
    public UnderwaterPlayerController target; // Reference to the player
    public Animator armAnimator;
    public float hoveringHeight = 5f; // Height above the player while hovering
    public float grabSpeed = 2f; // Speed to grab the target when grabbing
    public float grabDuration = 5f; // Duration of grabbing before returning to normal position
    public float xOffset = 5f; // X-axis offset for the position of the arms relative to the player
    public float yOffset = -5f; // Y-axis offset for the position of the arms relative to the player

    private bool isGrabbing = false;
    private float grabTimer;

    void Update()
    {
        // The hold time accumulates per frame, so with grabDuration 5 the key must be held about
        // five seconds before a grab begins.
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            grabTimer += Time.deltaTime;
            if (grabTimer >= grabDuration)
            {
                StartGrab();
                return; // Exit the Update method early to prevent hovering while grabbing
            }
           
        }
        else
        {
            // Releasing the key resets the timer, so a grab needs one continuous hold rather than
            // a sum of short presses.
            grabTimer = 0;
            StopGrab();
        }
    }

    void FixedUpdate()
    {
        if (isGrabbing)
        {
            Grab();
        }
        else
        {
            Hover();
        }
    }

    void Hover()
    {
        // Hover above the player
        Vector3 hoveringPosition = new Vector3(target.transform.position.x, target.transform.position.y + hoveringHeight, target.transform.position.z);
        // Lerp with a per-step fraction eases toward the hover point; with grabSpeed 2 and a 0.02
        // s step it covers 4% of the gap each physics step.
        transform.position = Vector3.Lerp(transform.position, hoveringPosition, grabSpeed * Time.deltaTime);
    }

    void StartGrab()
    {
        isGrabbing = true;
    }

    void StopGrab()
    {
        isGrabbing = false;
    }

    void Grab()
    {
        // Move towards the player to grab it
        Vector3 grabbingPosition = target.transform.position;
        // MoveTowards moves at a fixed rate instead, so the arms close in at grabSpeed units per
        // second and never overshoot the player.
        transform.position = Vector3.MoveTowards(transform.position, grabbingPosition, grabSpeed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            armAnimator.SetTrigger("Grab");            
        }
    }
}
