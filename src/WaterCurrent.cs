using UnityEngine;

/// <summary>
/// Pushes the attached Rigidbody every physics step; the player disables this component above the
/// water line to stop the push.
/// </summary>
public class WaterCurrent : MonoBehaviour
{
    // Direction of the current
    public Vector3 currentDirection = Vector3.forward;

    // Strength of the current
    public float currentStrength = 2.0f;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Unlike Update(), this is independent of the frame rate
    void FixedUpdate()
    {
        // Apply force to the object to simulate water current
        rb.AddForce(currentDirection.normalized * currentStrength, ForceMode.Acceleration); // Acceleration ignores mass
    }
}
