/*
 * Plays the running scene and checks the generated creek around the crawfish. Obstacles, food,
 * enemies and ground are made ahead of it and removed behind it. The tests also check damage and
 * deaths from obstacles, enemies, hooks and depth, and the behaviour of the bass, seagull and
 * arms. Other checks cover small swimmers turning at the banks, and the follow camera. Positions
 * come from Z, which collects the z of spawned clones by collider tag. Each test either reloads
 * TestScene or moves the player by teleport or held keys, then waits a set number of frames before
 * asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : RunTest
{
    /// <summary>
    /// Only objects whose names end in "(Clone)" are counted, so placed scene objects with the same
    /// tag are left out; an empty result is possible.
    /// </summary>
    private static float[] Z(string tag) => Object.FindObjectsOfType<Collider>().Where(c => c.CompareTag(tag) && c.name.EndsWith("(Clone)")).Select(c => c.transform.position.z).ToArray();

    [Fact]
    public void TheCreekAppearsAheadOfThePlayerAndGoesBehind()
    {
        Load("TestScene");
        // Made invincible so the teleport sweep cannot end the run before the checks.
        SceneKit.Set(Health, "isInvincible", true);
        Run("wait 20");
        Assert.NotEmpty(Z("Rock").Concat(Z("Log")));
        Assert.All(Z("Rock").Concat(Z("Log")), z => Assert.InRange(z, 100f, 300f));
        Assert.True(Z("Ground").Max() >= 300f);

        // Swimming on by teleport, segment by segment so the bed is always there.
        for (float z = 20f; z <= 360f; z += 20f)
        {
            // Each 20-unit step is followed by two frames so the generator can keep up; after 18
            // steps the player is at z 360.
            Player.transform.position = new Vector3(-92f, -2f, z);
            Run("wait 2");
        }
        Run("wait 20");
        // With the player at 360, every obstacle is above 280 and some are beyond 460, so old
        // pieces are gone and new ones exist ahead.
        Assert.All(Z("Rock").Concat(Z("Log")), z => Assert.True(z > 280f));
        Assert.All(Object.FindObjectsOfType<EnvironmentObjectController>(), o => Assert.InRange(o.transform.position.y, -2.5f, 0f));
        Assert.Contains(Z("Rock").Concat(Z("Log")), z => z > 460f);
        float[] food = Z("Worm").Concat(Z("Algae")).Concat(Z("Shrimp")).Concat(Z("Minnow")).Concat(Z("Gold")).ToArray();
        Assert.All(food, z => Assert.True(z > 240f));
        Assert.Contains(food, z => z > 460f);
        Assert.True(Z("Ground").Min() >= 240f);
        Assert.True(Z("Ground").Max() >= 660f);
        // Exactly three enemies exist at a time, and at least one is already ahead of the player.
        Assert.Equal(3, Z("DamagableCollider").Length);
        Assert.Contains(Z("DamagableCollider"), z => z > 360f);
        // Bass go at the last batch (at z 280) once 40 behind, then swim on for half a second.
        Assert.All(Z("Bass"), z => Assert.True(z > 230f));

        // After a long wait, a hook has appeared between 460 and 560.
        Run("wait 900");
        Assert.Contains(Z("FishHook"), z => z >= 460f && z < 560f);

        // Past all three enemies at once, all three go and new ones come ahead.
        Player.transform.position = new Vector3(-92f, -2f, Z("DamagableCollider").Max() + 10f);
        Run("wait 2");
        Assert.All(Z("DamagableCollider"), z => Assert.True(z > Position.z));
    }

    [Fact]
    public void RocksAndLogsHurtWhileMouthsEnemiesHooksAndTheDepthKill()
    {
        foreach (string obstacle in new[] { "Rock", "Log" })
        {
            Load("TestScene");
            Calm();
            // Placed half a unit above the player so it touches at once.
            Spawn(obstacle, Position + new Vector3(0f, 0.5f, 0f));
            Run("wait 2");
            // One hit costs 25 of the 100 health, and both the injury and collision sounds play.
            Assert.Equal(75f, Health.health);
            Assert.True(Find<AudioSource>("injured").isPlaying && Find<AudioSource>("collision").isPlaying);
            // Still touching, it does not hurt again when a worm beside it is eaten.
            Spawn("Worm", Position);
            Run("wait 2");
            // Back at 100, so the worm healed and the obstacle still in contact did not take
            // another 25.
            Assert.Equal(100f, Health.health);
        }

        foreach (string killer in new[] { "Bass", "Enemy", "FishHook" })
        {
            Load("TestScene");
            Calm();
            Spawn(killer, Position);
            Run("wait 2");
            Assert.False(Health.IsAlive);
        }

        Load("TestScene");
        Calm();
        // A depth of -20 kills by itself and brings up the report menu.
        Player.transform.position = new Vector3(-92f, -20f, 0f);
        Run("wait 2");
        Assert.False(Health.IsAlive);
        Assert.NotNull(Find("reportMenu"));
    }

    [Fact]
    public void BassPassACrawfishBesideTheirPathChaseOneInItAndGoWhenHooked()
    {
        Load("TestScene");
        Calm();
        GameObject hooked = Spawn("Bass", Position + new Vector3(10f, 4f, 60f));
        // With its swimming turned off, the bass stays on the hook spawned at the same point;
        // being hooked kills it and deactivates it.
        hooked.GetComponent<BassSwim>().enabled = false;
        Spawn("FishHook", Position + new Vector3(10f, 4f, 60f));
        Run("wait 2");
        Assert.False(hooked.GetComponent<Damageable>().IsAlive);
        Assert.False(hooked.activeSelf);
        GameObject beside = Bass(Position + new Vector3(6f, 3f, 30f), 3f);
        // The scales 3 and 2.5 put the first bass beside the crawfish's path and the second in it.
        GameObject inPath = Bass(Position + new Vector3(0f, 3f, 60f), 2.5f);
        Run("wait 2");
        // Until it detects something, a bass swims straight along -z at 15.
        Assert.Equal(new Vector3(0f, 0f, -15f), inPath.GetComponent<Rigidbody>().velocity);
        // Waits up to 240 single frames for the in-path bass to detect the crawfish, so the checks
        // run on the frame of detection.
        for (int frame = 0; frame < 240 && inPath.GetComponent<BassSwim>().detection.detectedColliders.Count == 0; frame++)
        {
            Run("wait 1");
        }
        // The side bass has passed the crawfish, still at its cruise velocity, without attacking.
        Assert.True(beside.transform.position.z < Position.z);
        Assert.Equal(new Vector3(0f, 0f, -15f), beside.GetComponent<Rigidbody>().velocity);
        Assert.True(Health.IsAlive);
        Run("wait 1");
        Vector3 chase = inPath.GetComponent<Rigidbody>().velocity;
        // Once chasing, speed is about 20, and direction is within about 18 degrees of the
        // crawfish (dot above 0.95).
        Assert.InRange(chase.magnitude, 19.9f, 20.1f);
        Assert.True(Vector3.Dot(chase.normalized, (Position - inPath.transform.position).normalized) > 0.95f);
        Run("wait 30");
        Assert.False(Health.IsAlive);
        // It turned towards the crawfish below it without tilting.
        Assert.True((inPath.transform.rotation * Vector3.up).y > 0.999f);
    }

    // A bass scaled as BassGenerator scales them.
    private static GameObject Bass(Vector3 position, float scale)
    {
        GameObject bass = Spawn("Bass", position);
        bass.transform.localScale = new Vector3(scale, scale, scale);
        return bass;
    }

    [Fact]
    public void TheSeagullCirclesAboveAndSwoopsNearTheWaterLine()
    {
        Load("TestScene");
        Calm();
        GameObject seagull = One<SeagullController>().gameObject;
        seagull.SetActive(true);
        Run("wait 120");
        Vector3 offset = seagull.transform.position - Position;
        // After 120 frames the gull holds 4 to 6 above the crawfish.
        Assert.InRange(offset.y, 4f, 6f);
        // It circles at its radius.
        Assert.InRange(new Vector3(offset.x, 0f, offset.z).magnitude, 4.5f, 5.5f);
        Assert.True(Health.IsAlive);

        // Kept near the water line, the crawfish is taken.
        for (int frame = 0; frame < 120 && Health.IsAlive; frame++)
        {
            Player.transform.position = new Vector3(-92f, 1.5f, Position.z);
            Run("wait 1");
        }
        Assert.False(Health.IsAlive);
    }

    [Fact]
    public void ArmsGrabOnlyAfterAnUnbrokenHoldOfS()
    {
        Load("TestScene");
        Calm();
        GameObject arm = One<ArmController>().gameObject;
        arm.SetActive(true);
        // Room to swim back first.
        Run("key W 480", "key S 240", "wait 1", "key S 240");
        // After the broken hold the arms hover 9 to 10.5 above without grabbing.
        Assert.InRange(arm.transform.position.y - Position.y, 9f, 10.5f);
        Assert.True(Health.IsAlive);
        // Held on past five seconds, the arms come down on the crawfish.
        Run("key S 180");
        Assert.False(Health.IsAlive);
        Assert.True(Vector3.Distance(arm.transform.position, Position) < 1.5f);
    }

    [Fact]
    public void TheBanksHoldTheCrawfishMinnowsAndShrimpTurnAtThemAlgaeBobsGoldSpinsAndTheCameraFollows()
    {
        Load("TestScene");
        Calm();
        // Holding A for 300 frames stops the crawfish at the left bank, between -107 and -106.
        Run("key A 300");
        Assert.True(Health.IsAlive);
        Assert.InRange(Position.x, -107f, -106f);
        GameObject shrimp = Spawn("Shrimp", new Vector3(-104f, -1f, 40f));
        // A yaw of -45 makes forward point towards -x and +z, which the next checks rely on.
        shrimp.transform.rotation = Quaternion.Euler(0f, -45f, 0f);
        GameObject minnow = Spawn("Minnow", new Vector3(-81f, -1f, 60f));
        minnow.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GameObject algae = Spawn("Algae", new Vector3(-92f, -1f, 80f));
        GameObject gold = Spawn("Gold", new Vector3(-92f, -1f, 90f));
        Vector3 shrimpStart = shrimp.transform.position;
        Vector3 minnowStart = minnow.transform.position;
        Run("wait 60");
        // Each swims along its facing, the minnow looking the way it goes.
        Assert.True(shrimp.transform.position.x < shrimpStart.x && shrimp.transform.position.z > shrimpStart.z);
        Assert.True(minnow.transform.position.x > minnowStart.x && Mathf.Abs(minnow.transform.position.z - minnowStart.z) < 0.01f);
        Assert.True(Vector3.Dot(minnow.transform.forward, Vector3.right) > 0.99f);
        Run("wait 120");
        // By now the shrimp has turned at the bank near -105 and moved back.
        Assert.True(shrimp.transform.position.x > -105f);
        float turnedAt = minnow.transform.position.x;
        Run("wait 60");
        Assert.True(minnow.transform.position.x < turnedAt);
        Assert.NotEqual(new Vector3(-92f, -1f, 80f), algae.transform.position);
        // The algae moves, but it stays within 1.5 of where it was spawned.
        Assert.InRange(Vector3.Distance(algae.transform.position, new Vector3(-92f, -1f, 80f)), 0.01f, 1.5f);
        // The gold has turned at least one degree from its spawn rotation.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, gold.transform.rotation), 1f, 180f);

        Camera();
    }

    private static void Camera()
    {
        Transform camera = Find("Main Camera").transform;
        Run("key W 60", "wait 60");
        // After moving and settling, the camera sits within 0.5 of the point 6 up and 12 behind
        // the crawfish and faces it.
        Assert.True(Vector3.Distance(camera.position, Position + new Vector3(0f, 6f, -12f)) < 0.5f);
        Assert.True(Vector3.Dot(camera.forward, (Position - camera.position).normalized) > 0.99f);
    }
}
