using UnityEngine;



/// <summary>
/// Follows the target at a fixed offset after all Update movement for the frame and keeps it in
/// view.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target; // Reference to the player's transform
    public Vector3 offset; // Offset of the camera relative to the player
    public float smoothSpeed = 0.125f; // Speed of camera movement interpolation

    void LateUpdate()
    {
        if (target == null)
            return;

        // Calculate desired camera position based on player position and offset
        Vector3 desiredPosition = target.position + offset;

        // Smoothly interpolate between the current camera position and the desired position
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);

        // Update camera position
        transform.position = smoothedPosition;

        // Look at the player
        transform.LookAt(target);
    }
}
