using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps maxCount enemies alive ahead of the player, replacing the oldest once it falls behind.
/// </summary>
public class EnemyGenerator : MonoBehaviour
{
    public Transform player; // Reference to the player object
    public GameObject[] enemyPrefabs;
    public float spawnDistance = 50f; // Distance in front of the player to start generating enemies
    public float deleteDistance = 5f; // Distance behind the player before an enemy is deleted

    public int maxCount = 3; // Maximum number of enemies to generate
    public Vector3 minScale = new Vector3(1f, 1f, 1f); // Minimum scale of enemies
    public Vector3 maxScale = new Vector3(10f, 10f, 10f); // Maximum scale of enemies

    private Queue<GameObject> enemies = new Queue<GameObject>(); // Queue to store generated enemies
    private Vector3 lastSpawnPos = Vector3.zero;
    
    void Update()
    {
        // Check if the player is within the spawn distance
        if (player.position.z> lastSpawnPos.z)
        {
            DeleteOldEnemies();
            SpawnEnemies();
        }        
    }

    void SpawnEnemies()
    {

        // The queue refills to maxCount in a single frame.
        while (enemies.Count < maxCount)
        {
            // Randomly determine the position of the enemy around the player within the specified spawn distance
            float spawnX = Random.Range(-107, -77); // Spawn within the range of X-coordinate axis (-107 to -78)
            int spawnZ = Random.Range(100, 300); // Spawn within the range of Z-coordinate axis (100 to 300)

            Vector3 spawnPos = new Vector3(spawnX, 0, player.position.z + spawnZ);

            GameObject enemyPrefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
            Quaternion rotation = Quaternion.Euler(0, Random.Range(0, 360), 0); // Adjust rotation as needed

            // Instantiate the enemy prefab
            GameObject enemy = Instantiate(enemyPrefab, spawnPos, rotation);
           
            // Add the enemy to the queue
            enemies.Enqueue(enemy);

            lastSpawnPos = spawnPos;
        }
    }

    void DeleteOldEnemies()
    {
        // Destroy enemies that are behind the player or too far away
        while (enemies.Count > 0 && player.position.z - enemies.Peek().transform.position.z > deleteDistance)
        {
            Debug.Log("Deleting obstacle");
            Destroy(enemies.Peek());
            enemies.Dequeue();
        }
    }
}
