/*
 * Plays an assigned sound each time an object tagged Player physically collides with this object.
 */
using UnityEngine;

public class EnvironmentObjectController : MonoBehaviour
{
    [SerializeField]
    private AudioSource playerCollision;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Play restarts the clip if it is still playing from an earlier hit.
            playerCollision.Play();
        }
    }

}
