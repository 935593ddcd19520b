using UnityEngine;

/// <summary>
/// Swims back and forth along its starting facing, reversing each time it touches a Walls-tagged
/// trigger.
/// </summary>
public class MinnowController : MonoBehaviour
{
    public float speed = 2f; // Adjust the speed as needed
    public float distance = 5f; // Change the distance to be shorter

    private Vector3 startPosition;
    private bool movingForward = true;
    private Vector3 directionVector;
    public bool onWall = false;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        rb = GetComponent<Rigidbody>();
        directionVector = transform.forward;
    }

    // Update is called once per frame
    void Update()
    {
        if (onWall)
            TurnAround();

        MoveFish(directionVector);
    }

    void MoveFish(Vector3 directionVector)
    {
        // The direction is a world one, and the fish looks along it.
        rb.transform.Translate(directionVector * speed * Time.deltaTime, Space.World);
        rb.transform.LookAt(rb.transform.position + directionVector);
    }

    void TurnAround()
    {
        // A 180 degree turn about y reverses only the horizontal part of the direction.
        directionVector = Quaternion.Euler(0, 180, 0) * directionVector;
        onWall = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Walls"))
        {
            onWall = true;
        }
    }
}
