using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a hook 5 to 14 seconds apart ahead of the player and bobs each hook until the player is
/// far past it.
/// </summary>
public class FishHookSpawner : MonoBehaviour
{
    public GameObject fishHookPrefab;
    public Transform player; // Reference to the player object
    public float bobbingFrequency = 1f;
    public float bobbingAmplitude = 1f;
    public float deleteDistance = 40f;

    void Start()
    {
        StartCoroutine(SpawnFishHooks());
    }

    IEnumerator SpawnFishHooks()
    {
        while (true)
        {
            // Integer Random.Range excludes 15, so the wait is a whole number of seconds.
            yield return new WaitForSeconds(Random.Range(5, 15)); // Random cooldown between 5 to 14 seconds

            // Randomly determine the position of the fish hook around the player within the specified spawn distance
            float spawnX = Random.Range(-107, -77); // Spawn within the range of X-coordinate axis (-107 to -78)
            int spawnZ = Random.Range(100, 200); // Spawn within the range of Z-coordinate axis (100 to 200)

            Vector3 spawnPos = new Vector3(spawnX, 1.5f, player.position.z + spawnZ);

            GameObject fishHookInstance = Instantiate(fishHookPrefab, spawnPos, Quaternion.identity);
            // Hooks are children of the spawner, so destroying the spawner also destroys every
            // live hook.
            fishHookInstance.transform.parent = transform; // Parent fish hook to the spawner for organization

            // Each hook gets its own coroutine, which stops when the hook is destroyed.
            StartCoroutine(BobFishHook(fishHookInstance.transform));
        }
    }

    IEnumerator BobFishHook(Transform fishHookTransform)
    {
        Vector3 initialPosition = fishHookTransform.position;

        while (true)
        {
            // Calculate bobbing position using sine function
            float bobbingOffset = Mathf.Sin(Time.time * bobbingFrequency) * bobbingAmplitude;
            Vector3 bobbingPosition = initialPosition + Vector3.up * bobbingOffset;

            // Apply bobbing position to the fish hook
            fishHookTransform.position = bobbingPosition;

            // Check and delete fish hook objects that are behind the player or too far away
            if (player.position.z - fishHookTransform.position.z > deleteDistance)
            {
                Destroy(fishHookTransform.gameObject);
                yield break;
            }

            yield return null;
        }
    }

    void Update()
    {
        // Checks a 1-unit sphere around the player each frame; a hook touching the player logs
        // once for every frame of contact.
        Collider[] colliders = Physics.OverlapSphere(player.position, 1f);

        // Iterate through the colliders and check if any of them belongs to fish hooks
        foreach (Collider collider in colliders)
        {
            if (collider.CompareTag("FishHook"))
            {
                // Player hit by a fish hook
                DestroyPlayer();
            }
        }
    }

    void DestroyPlayer()
    {
        Debug.Log("Player hit by fish hook! Game Over!");

    }

}
