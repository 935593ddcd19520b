/*
 * Gives the run tests shared access to the Player and its components, each looked up again on
 * every use so they follow each Load. It adds Calm to clear the scene and Spawn to place copies of
 * the generators' templates.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// A run in TestScene; Calm stills the world around the player for tests of the player alone.
/// </summary>
public abstract class RunTest : SceneTest
{
    protected static GameObject Player => Find("Player");
    protected static Damageable Health => Find<Damageable>("Player");
    protected static UnderwaterPlayerController Controller => Find<UnderwaterPlayerController>("Player");
    protected static Vector3 Position => Player.transform.position;

    protected static void Calm()
    {
        // Disabling the generators, spawners, Seagull and Arm stops new objects. Destroying every
        // collider outside the kept tags removes what they had already placed, and one frame is
        // run before returning.
        foreach (string part in new[] { "CreekbedObstacleGenerator", "CollectableGenerator", "BassGenerator", "EnemyGenerator", "FishHookSpawner", "Seagull", "Arm" })
        {
            Find(part).SetActive(false);
        }
        foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => !new[] { "Player", "Ground", "Untagged", "Walls", "Death Height" }.Contains(c.tag)))
        {
            Object.Destroy(c.gameObject);
        }
        Engine.Frame();
    }

    // A copy of one of the generators' templates, made as the generators make theirs.
    protected static GameObject Spawn(string template, Vector3 position)
    {
        // Calm may have disabled these generators, but One searches inactive objects too, so their
        // templates stay reachable. Single throws unless exactly one of each generator exists, and
        // First throws for an unknown template name.
        GameObject[] templates = One<CreekbedObstacleGenerator>().obstaclePrefabs
            .Concat(One<CollectableGenerator>().collectablePrefabs)
            .Concat(One<BassGenerator>().fishPrefabs)
            .Concat(One<EnemyGenerator>().enemyPrefabs)
            .Append(One<FishHookSpawner>().fishHookPrefab)
            .ToArray();
        // Instantiate names the copy with a (Clone) suffix, which the tests use to find it.
        return Object.Instantiate(templates.First(t => t.name == template), position, Quaternion.identity);
    }

    protected static T One<T>() where T : Component => Object.FindObjectsOfType<T>(true).Single();

    /// <summary>
    /// Only enabled images whose names start with heart are counted, so hidden hearts are left out.
    /// </summary>
    protected static int HeartsShown => Object.FindObjectsOfType<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("heart") && i.enabled);
}
