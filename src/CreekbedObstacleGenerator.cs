using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scatters randomly sized obstacles ahead of the player every 100 units of travel and removes
/// those left behind.
/// </summary>
public class CreekbedObstacleGenerator : MonoBehaviour
{
    public Transform player; // Reference to the player object
    public GameObject[] obstaclePrefabs;
    public float spawnDistance = 15f; // Distance in front of the player to start generating obstacles
    public float deleteDistance = 40f;
    public int minObstacles = 1;
    public int maxObstacles = 3;
    /// <summary>
    /// Starting at -90 puts the first Update batch on top of the one spawned in Start.
    /// </summary>
    private int lastSpawnPos = -90;
    public Vector3 minScale = new Vector3(1f, 1f, 1f); // Minimum scale of obstacles
    public Vector3 maxScale = new Vector3(3f, 3f, 3f); // Maximum scale of obstacles
    private List<GameObject> obstacles = new List<GameObject>(); // List to store generated obstacles

    void Start()
    {
        // Temporarily increase spawnDistance for initial obstacle spawn
        spawnDistance = 20f;

        // Spawn obstacles immediately
        SpawnObstacles();

        // Reset spawnDistance to its original value
        spawnDistance = 200f;
    }

    void Update()
    {
        // Check if the player is within the spawn distance
        if (player.position.z > lastSpawnPos)
        {
            DeleteOldObstacles();
            SpawnObstacles();
            lastSpawnPos += 100;
        }        
    }

    void SpawnObstacles()
    {
        // Randomly determine the number of obstacles to generate within the specified range
        int numObstacles = Random.Range(minObstacles, maxObstacles + 1);

        // Generate obstacles
        for (int i = 0; i < numObstacles; i++)
        {
            // Randomly determine the position of the obstacle around the player within the specified spawn distance
            float spawnX = Random.Range(-107, -77); // Spawn within the range of X-coordinate axis (-107 to -78)
            // Offsets run from 100 to 299, so obstacles always appear well ahead of the player's
            // current z.
            int spawnZ = Random.Range(100, 300); // Spawn within the range of Z-coordinate axis (100 to 300)

            float randScale = Random.Range(minScale.x, maxScale.x);

            Vector3 spawnPos = new Vector3(spawnX, 0, player.position.z + spawnZ);

            GameObject obstaclePrefab = obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)];
            Quaternion rotation = Quaternion.Euler(0, Random.Range(0, 360), 0); // Adjust rotation as needed
            // Depth stays at 1, so only width and height are scaled.
            Vector3 scale = new Vector3(randScale, randScale, 1f); // Adjust scale as needed

            // Instantiate the obstacle prefab
            GameObject obstacle = Instantiate(obstaclePrefab, spawnPos, rotation);
            obstacle.transform.localScale = scale; // Apply the random scale

            // Add the obstacle to the list
            obstacles.Add(obstacle);

            Rigidbody rb = obstacle.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                rb.mass = 10f * randScale;
            }
        }
    }

    void DeleteOldObstacles()
    {
        // Destroy obstacles that are behind the player or too far away
        if (obstacles.Count > 0)
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot.
            for (int i = 0; i < obstacles.Count; )
            {
                if (obstacles[i] != null && player.position.z - obstacles[i].transform.position.z > deleteDistance)
                {
                    Destroy(obstacles[i]);
                    obstacles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
