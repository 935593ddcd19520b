using UnityEngine;

/// <summary>
/// Moves the object in a sine pattern vertically and a cosine pattern sideways around where it
/// started.
/// </summary>
public class AlgaeBobbing : MonoBehaviour
{
    public float bobbingSpeed = 1.0f;
    public float bobbingAmount = 1.0f;

    public float floatingSpeed = 1.0f;
    public float floatingAmount = 1.0f;

    private Vector3 initialPosition;

    // Start is called before the first frame update
    void Start()
    {
        // The base position is recorded once, so anything else that moves this object is
        // overwritten every frame.
        initialPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Calculate bobbing motion using a sine function
        float bobbingOffset = Mathf.Sin(Time.time * bobbingSpeed) * bobbingAmount;
        Vector3 bobbingPosition = initialPosition + Vector3.up * bobbingOffset;

        // Calculate floating motion using a cosine function (adjusted for the "right" direction)
        float floatingOffset = Mathf.Cos(Time.time * floatingSpeed) * floatingAmount;
        Vector3 floatingPosition = bobbingPosition + Vector3.right * floatingOffset;

        // Apply the final position
        transform.position = floatingPosition;

    }
}
