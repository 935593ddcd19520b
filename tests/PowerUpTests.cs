/*
 * Tests how eating worm, shrimp, algae and minnow heals the player and starts the power-ups:
 * double points, double speed, slow motion and super pinch. The helper sets one of the
 * controller's probabilities to 1, so the next food eaten always starts that power-up. Each test
 * then checks the values changed while the power-up runs and restored once it ends. Food spawned
 * at the player's position is expected to be eaten within the next two frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests : RunTest
{
    private static void Always(string probability)
    {
        // Controller is looked up on every use, so this applies only to the scene loaded at the
        // time and must be called after Load.
        SceneKit.Set(Controller, probability, 1f);
    }

    [Fact]
    public void WormAndShrimpHealAndEachFoodStartsItsPowerUp()
    {
        Load("TestScene");
        Calm();
        // From 100, a 60 hit leaves 40; the worm brings it to 65 and the shrimp to 90, 25 each.
        // The algae 30 units ahead is left uneaten.
        Health.Hit(60, Vector3.zero);
        Spawn("Worm", Position);
        Spawn("Algae", Position + new Vector3(0f, 0f, 30f));
        Run("wait 2");
        Assert.Equal(65f, Health.health);
        Assert.Equal("Collected: 1", Text("collected"));
        Assert.NotNull(Find("Algae(Clone)"));
        Spawn("Shrimp", Position);
        Run("wait 2");
        Assert.Equal(90f, Health.health);

        Always("doublePointsProbability");
        Spawn("Worm", Position);
        Run("wait 2");
        Assert.Equal(2, Find<PointsCounter>("points").doublePointsMultiplier);
        Assert.NotNull(Find("doublePointsSlider"));

        // One power-up at a time: a second is dropped while the first runs.
        Always("doubleSpeedProbability");
        Spawn("Shrimp", Position);
        Run("wait 2");
        // Speed stays at 5 because double points is still running, yet the shrimp still counts:
        // worm, shrimp, worm and shrimp make four collected.
        Assert.Equal(5f, Controller.moveSpeed);
        Assert.Equal("Collected: 4", Text("collected"));
    }

    [Fact]
    public void PowerUpsLastLongerWithTheirPurchaseLevelThenRestoreTheGame()
    {
        // At this purchase level, points rise by about 120 in 60 frames, twice the one-a-frame
        // rate seen without the power-up. Double points is still on about nine seconds in, with
        // its slider near empty, and is gone a second later.
        PlayerPrefs.SetInt("DoublePointsPurchaseLevel", 2);
        Load("TestScene");
        Calm();
        Always("doublePointsProbability");
        Spawn("Worm", Position);
        Run("wait 2");
        PointsCounter points = Find<PointsCounter>("points");
        int before = points.points;
        Run("wait 60");
        Assert.InRange(points.points - before, 118, 122);
        Run("wait 480");
        Assert.Equal(2, points.doublePointsMultiplier);
        Assert.InRange(Find<Slider>("doublePointsSlider").value, 0.05f, 0.25f);
        Run("wait 60");
        Assert.Equal(1, points.doublePointsMultiplier);
        Assert.Null(Find("doublePointsSlider"));
    }

    [Fact]
    public void SpeedSlowMotionAndSuperPinchEndRestoringTheirValues()
    {
        Load("TestScene");
        Calm();
        Always("doubleSpeedProbability");
        Spawn("Shrimp", Position);
        Run("wait 2");
        // Double speed doubles both moveSpeed (5 → 10) and dashSpeed (500 → 1000) and gives them
        // back within 300 frames. Slow motion halves timeScale and fixedDeltaTime (0.02 → 0.01)
        // together and restores both.
        Assert.Equal((10f, 1000f), (Controller.moveSpeed, Controller.dashSpeed));
        Run("wait 300");
        Assert.Equal((5f, 500f), (Controller.moveSpeed, Controller.dashSpeed));

        Always("slowMotionProbability");
        Spawn("Algae", Position);
        Run("wait 2");
        Assert.Equal((0.5f, 0.01f), (Time.timeScale, Time.fixedDeltaTime));
        Run("wait 300");
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        Assert.Null(Find("slowMotionSlider"));

        Always("superPinchingProbability");
        Spawn("Minnow", Position);
        Run("wait 2");
        PowerUpController powerUps = Find<PowerUpController>("Player");
        Assert.True(powerUps.IsSuperPinchActive());
        Assert.True(powerUps.animator.GetBool("superPinchOn"));
        // Super pinch is on two frames after the minnow and has ended 320 frames later, clearing
        // its animator flag with it.
        Run("wait 320");
        Assert.False(powerUps.IsSuperPinchActive());
        Assert.False(powerUps.animator.GetBool("superPinchOn"));
    }

    [Fact]
    public void SuperPinchHurtsBassThroughBodyAndClawAndSparesThePlayer()
    {
        Load("TestScene");
        Calm();
        SceneKit.Set(Controller, "superPinchingProbability", 1f);
        Spawn("Minnow", Position);
        Run("wait 2");
        // The bass is stopped from swimming so only its position decides the contact. Placed 0.6
        // ahead, it is destroyed while the player lives.
        GameObject bass = Spawn("Bass", Position + new Vector3(0f, 0f, 0.6f));
        bass.GetComponent<BassSwim>().enabled = false;
        Run("wait 2");
        Assert.True(Health.IsAlive);
        Assert.Null(Find("Bass(Clone)"));

        // Only the claw reaches this one.
        GameObject clawed = Spawn("Bass", Position + new Vector3(0f, 0f, 1.2f));
        clawed.GetComponent<BassSwim>().enabled = false;
        clawed.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        Run("wait 2");
        Assert.False(clawed.activeSelf);

        // After the pinch has ended, the same bite kills the player and the bass survives.
        Run("wait 300");
        GameObject biter = Spawn("Bass", Position + new Vector3(0f, 0f, 0.6f));
        biter.GetComponent<BassSwim>().enabled = false;
        Run("wait 2");
        Assert.False(Health.IsAlive);
        Assert.True(biter.activeSelf);
    }
}
