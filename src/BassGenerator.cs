using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a batch of fish ahead of the player every 100 units of forward travel and removes fish
/// that fell far behind.
/// </summary>
public class BassGenerator : MonoBehaviour
{
    public Transform player; // Reference to the player object
    public GameObject[] fishPrefabs;
    public float spawnDistance = 20f; // Distance in front of the player to start generating fish
    public float deleteDistance = 40f;
    public Vector3 minScale = new Vector3(2.5f, 2.5f, 2.5f); // Minimum scale of fish
    public Vector3 maxScale = new Vector3(3f, 3f, 3f); // Maximum scale of fish
    private List<GameObject> fish = new List<GameObject>(); // List to store generated fish
    /// <summary>
    /// Starting at -40 means the first batch spawns as soon as the player's z passes -40; later
    /// batches follow at 60, 160 and so on.
    /// </summary>
    private int lastSpawnPos = -40;
    public int minFish;
    public int maxFish = 4;
    private float spawnTime;


    void Update()
    {
        // Check if the player is within the spawn distance
        if (player.position.z> lastSpawnPos)
        {
            DeleteOldFish();
            SpawnFish();
            // Each batch moves the threshold by 100, so at most one batch spawns per frame even if
            // the player jumps far ahead.
            lastSpawnPos += 100;
        }        
    }

    void SpawnFish()
    {
        // Randomly determine the number of fish to generate within the specified range
        int numFish = Random.Range(minFish, maxFish + 1);

        // Generate fish
        for (int i = 0; i < numFish; i++)
        {
            // Randomly determine the position of the fish around the player within the specified spawn distance
            float spawnX = Random.Range(-107, -77); // Spawn within the range of X-coordinate axis (-107 to -78)
            // The integer overload of Random.Range excludes its upper bound, so y is a whole
            // number from 1 to 5 and z from 100 to 299.
            float spawnY = Random.Range(1, 6); // Spawn within the range of Y-coordinate axis (1 to 5)
            int spawnZ = Random.Range(100, 300); // Spawn within the range of Z-coordinate axis (100 to 300)

            // Only the x components of minScale and maxScale are used, and the scale stays uniform
            // on all three axes.
            float randScale = Random.Range(minScale.x, maxScale.x);

            Vector3 spawnPos = new Vector3(spawnX, spawnY, player.position.z + spawnZ);

            GameObject fishPrefab = fishPrefabs[Random.Range(0, fishPrefabs.Length)];
            Quaternion rotation = Quaternion.Euler(90, 90, 0); // Adjust rotation as needed
            Vector3 scale = new Vector3(randScale, randScale, randScale); // Adjust scale as needed

            // Instantiate the fish prefab
            GameObject newFish = Instantiate(fishPrefab, spawnPos, rotation);
            newFish.transform.localScale = scale; // Apply the random scale

            // Add the fish to the list
            fish.Add(newFish);

            if (i == 0)
            {
                // spawnTime is only recorded and is not read anywhere in this class.
                spawnTime = Time.time; // Assign the spawn time for the first fish in the group
            }

            Rigidbody rb = newFish.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                // Mass grows with size, so a fish at scale 3 weighs 30.
                rb.mass = 10f * randScale;
            }
        }
    }

    void DeleteOldFish()
    {
        // Destroy fish that are behind the player or too far away
        if (fish.Count > 0)
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // element into the current slot.
            for (int i = 0; i < fish.Count; )
            {
                // Entries already destroyed elsewhere read as null and are kept in the list rather
                // than removed.
                if (fish[i] != null && player.position.z - fish[i].transform.position.z > deleteDistance)
                {
                    Destroy(fish[i]);
                    fish.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
