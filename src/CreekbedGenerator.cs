using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays creekbed segments end to end along z ahead of the player and removes the oldest once it
/// falls far enough behind.
/// </summary>
public class CreekbedGenerator : MonoBehaviour
{
    public float creekbedSegmentLength = 20f; // Length of each creekbed segment
    public float oldDeleteDistance = 10f;
    public float futureDeleteDistance = 120;
    public float triggerZoneLength = 100;

    public Transform player;
    public GameObject creekbedPrefab; // Prefab of the creekbed model
    public GameObject background;

    private List<GameObject> creekbedSegments = new List<GameObject>(); // List to store creekbed segments

    private int deleteIndex;
    private float smallestZ;

    // Update is called once per frame
    void Update()
    {
        // A new segment is added once the player comes within triggerZoneLength of the last
        // segment; with 20-unit segments and 6 in the list, that is past z = 0.
        if (player.position.z > (creekbedSegments.Count - 1) * creekbedSegmentLength - triggerZoneLength)
        {
            GenerateCreekbed();
        }

        DeleteOldCreekbed();
    }

    // Generate a new creekbed segment in front of the player
    void GenerateCreekbed()
    {
        // Determine the rotation of the new creekbed segment
        Quaternion rotation = Quaternion.Euler(0f, 90f, 0f); // Rotate 90 degrees to align with the creekbed model

        // Instantiate a new creekbed segment at the end of the list
        Vector3 spawnPos = new Vector3(-92, -3, (creekbedSegments.Count - 1) * creekbedSegmentLength);

        GameObject newCreekbed = Instantiate(creekbedPrefab, spawnPos, rotation);

        // Check and shift positions of objects with duplicate positions
        CheckAndShiftDuplicatePositions(newCreekbed);

        // The segment is added even if the duplicate check destroyed it, leaving an entry that
        // reads as null.
        creekbedSegments.Add(newCreekbed);
    }

    void CheckAndShiftDuplicatePositions(GameObject newCreekbed)
    {
        for (int i = 0; i < creekbedSegments.Count; i++)
        {
            if (creekbedSegments[i] != null && Vector3.Distance(newCreekbed.transform.position, creekbedSegments[i].transform.position) < 0.01f)
            {
                // Once there are five or more segments, a new one on an existing position is
                // destroyed instead of moved.
                if (creekbedSegments.Count >= 5)
                {
                    // Destroy the new creekbed segment if there are five or more elements
                    Destroy(newCreekbed);
                }
                else
                {
                    // Shift the newCreekbed position by a fixed amount
                    Vector3 newPosition = creekbedSegments[creekbedSegments.Count - 1].transform.position + Vector3.forward * creekbedSegmentLength;
                    newCreekbed.transform.position = newPosition;
                }
            }
        }
    }

    // Delete old creekbed segments that are behind the player or too far way
    void DeleteOldCreekbed()
    {
        if (creekbedSegments.Count > 2)
        {
            // Segments whose z falls below the player's z minus futureDeleteDistance are removed,
            // one per frame at most.
            float deleteDistance = player.position.z - futureDeleteDistance;
            if (creekbedSegments[0] != null)
            {
                if (creekbedSegments[0].transform.position.z < deleteDistance)
                {
                    GameObject oldCreekbed = creekbedSegments[0];
                    creekbedSegments.RemoveAt(0);
                    Destroy(oldCreekbed);
                }
            }
            else
            {
                // A null head is handled by searching the whole list for the lowest z.
                FindSmallestZ();

                GameObject oldCreekbed = creekbedSegments[deleteIndex];
                creekbedSegments.RemoveAt(deleteIndex);
                Destroy(oldCreekbed);
                Debug.Log("creekbedSegments[0] = null");
            }
            
        }
    }

    /// <summary>
    /// smallestZ is never reset and starts at 0, so only segments below the lowest z found so far
    /// update deleteIndex.
    /// </summary>
    void FindSmallestZ()
    {
        for (int i=0; i < creekbedSegments.Count; i++)
        {
            if (creekbedSegments[i] != null && creekbedSegments[i].transform.position.z < smallestZ)
            {
                smallestZ = creekbedSegments[i].transform.position.z;
                deleteIndex = i;
            }
        }
    }
}
