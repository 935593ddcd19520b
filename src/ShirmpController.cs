using UnityEngine;

/// <summary>
/// Moves the shrimp along its starting facing and reverses when it enters a Walls-tagged trigger.
/// </summary>
public class ShirmpController : MonoBehaviour
{
    public float speed = 2f; // Adjust the speed as needed
    public float distance = 5f; // Change the distance to be shorter

    private Vector3 startPosition;
    private bool movingRight = true;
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

        MoveShrimp(directionVector);
    }

    void MoveShrimp(Vector3 directionVector)
    {
        // The direction is a world one, taken from the starting facing.
        rb.transform.Translate(directionVector * speed * Time.deltaTime, Space.World);        
    }  
    
    void TurnAround()
    {
        directionVector = Quaternion.Euler(0, 180, 0) * directionVector;
        onWall = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Walls"))
        {
            onWall = true;
        }
    }
}
