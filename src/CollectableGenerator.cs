using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns batches of collectables ahead of the player every 100 units of travel and removes those
/// far behind.
/// </summary>
public class CollectableGenerator : MonoBehaviour
{
    public Transform player; // Reference to the player object
    public GameObject[] collectablePrefabs;
    public float spawnDistance = 20f; // Distance in front of the player to start generating collectables
    public float deleteDistance = 40f;
    public int minCollectables = 1; // Minimum number of collectables to generate
    public int maxCollectables = 3; // Maximum number of collectables to generate
    public Vector3 minScale = new Vector3(1f, 1f, 1f); // Minimum scale of collectables
    public Vector3 maxScale = new Vector3(3f, 3f, 3f); // Maximum scale of collectables
    private List<GameObject> collectables = new List<GameObject>(); // List to store generated collectables
    /// <summary>
    /// The first batch spawns once the player's z passes -40, then again past 60, 160 and so on.
    /// </summary>
    private int lastSpawnPos = -40;
    private float spawnTime;


    void Update()
    {
        // Check if the player is within the spawn distance
        if (player.position.z> lastSpawnPos)
        {
            DeleteOldCollectables();
            SpawnCollectables();
            lastSpawnPos += 100;
        }        
    }

    void SpawnCollectables()
    {
        // Randomly determine the number of collectables to generate within the specified range
        int numCollectables = Random.Range(minCollectables, maxCollectables + 1);

        // Generate collectables
        for (int i = 0; i < numCollectables; i++)
        {
            // Randomly determine the position of the collectable around the player within the specified spawn distance
            float spawnX = Random.Range(-107, -77); // Spawn within the range of X-coordinate axis (-107 to -78)
            int spawnZ = Random.Range(100, 300); // Spawn within the range of Z-coordinate axis (100 to 300)

            // Only the x components of minScale and maxScale set the size.
            float randScale = Random.Range(minScale.x, maxScale.x);

            Vector3 spawnPos = new Vector3(spawnX, 0, player.position.z + spawnZ);

            GameObject collectablePrefab = collectablePrefabs[Random.Range(0, collectablePrefabs.Length)];
            Quaternion rotation = Quaternion.Euler(0, Random.Range(0, 360), 0); // Adjust rotation as needed
            // Depth stays at 1, so collectables scale only in x and y.
            Vector3 scale = new Vector3(randScale, randScale, 1f); // Adjust scale as needed

            // Instantiate the collectable prefab
            GameObject collectable = Instantiate(collectablePrefab, spawnPos, rotation);
            collectable.transform.localScale = scale; // Apply the random scale

            // Add the collectable to the list
            collectables.Add(collectable);

            if (i == 0)
            {
                // spawnTime is only stored and is not read in this class.
                spawnTime = Time.time; // Assign the spawn time for the first collectable in the group
            }

            Rigidbody rb = collectable.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                // Mass follows size, from 10 at scale 1 to 30 at scale 3.
                rb.mass = 10f * randScale;
            }
        }
    }

    void DeleteOldCollectables()
    {
        // Destroy collectables that are behind the player or too far away
        if (collectables.Count > 0)
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot.
            for (int i = 0; i < collectables.Count; )
            {
                // Entries already destroyed elsewhere read as null and stay in the list.
                if (collectables[i] != null && player.position.z - collectables[i].transform.position.z > deleteDistance)
                {
                    Destroy(collectables[i]);
                    collectables.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
