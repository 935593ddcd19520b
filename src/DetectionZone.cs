using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a list of Player-tagged colliders currently inside this trigger; it must sit on a trigger
/// collider to receive these events.
/// </summary>
public class DetectionZone : MonoBehaviour
{
    Collider col; // Collider object that is part of the child object of the game object
    public List<Collider> detectedColliders = new List<Collider>(); // List of Collider objects detected

    void Awake()
    {
        col = GetComponent<Collider>(); // Get the Collider component
        
    }

    //Add detected objects to the list that has Player tag
    void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("Player"))
        {
            // A collider entering twice without leaving would be listed twice; Remove on exit
            // takes out only one entry.
            detectedColliders.Add(collision);
        }
    }

    //Delete player from detected objects on player exit
    void OnTriggerExit(Collider collision)
    {
        if (collision.CompareTag("Player"))
        {
            detectedColliders.Remove(collision);
        }
    }
}
