/*
 * Tests the crawfish alone in TestScene: walking, jumping and dashing, and the change of physics,
 * fog and sound above the water line. They also cover footsteps, worn cosmetics, and health with
 * its heart display. Most tests call Calm first so that obstacles, enemies and spawners cannot
 * move or hurt the player during the checks. The player is read through RunTest's shortcuts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : RunTest
{
    [Fact]
    public void PlayerWalksJumpsAndDashes()
    {
        Load("TestScene");
        Calm();
        Run("wait 5");
        Assert.True(Controller.isGrounded);
        Vector3 start = Position;
        // At a moveSpeed of 5, the value the power-up tests expect as normal, holding D for 60
        // frames should cover about five units. These tests therefore treat 60 frames as roughly
        // one second.
        Run("key D 60");
        Assert.InRange(Position.x - start.x, 4.5f, 5.5f);
        Assert.True(Controller.animator.GetBool("isRight"));
        start = Position;
        Run("key W 60");
        Assert.InRange(Position.z - start.z, 4.5f, 5.5f);

        // After Space and ten frames the player is still above -1.5. Holding W for 120 more frames
        // must end with the player grounded again.
        Run("key Space", "wait 10");
        Assert.True(Position.y > -1.5f);
        Run("key W 120");
        Assert.True(Controller.isGrounded);

        // The dash waits out the respawn timer, then its slider refills over 2.4 s.
        Run("wait 150", "key A");
        start = Position;
        // The dash empties the slider at once. Within the next 30 frames the player should have
        // moved more than three units along -x and along +z.
        Run("key L", "wait 1");
        Assert.True(Find<Slider>("DashTimerSlider").value < 0.1f);
        Run("wait 30");
        Assert.True(Position.x - start.x < -3f && Position.z - start.z > 3f);
        float refill = Find<Slider>("DashTimerSlider").value;
        // A second L before the slider has refilled must leave the slider still rising, not
        // emptied again.
        Run("key L", "wait 1");
        Assert.True(Find<Slider>("DashTimerSlider").value > refill);
    }

    [Fact]
    public void AboveTheWaterLineTheCurrentStopsTheFogThinsAndGravityTriples()
    {
        Load("TestScene");
        Calm();
        WaterCurrent current = Find<WaterCurrent>("Player");
        Assert.True(current.enabled);
        Assert.Equal(0.021f, RenderSettings.fogDensity);
        Assert.False(Find<AudioSource>("outOfWaterSFX").enabled);

        // Moving the player to y = 5 puts it above the water line. The fog density then drops from
        // 0.021 to 0.007875, which is 0.021 × 0.375.
        Player.transform.position = new Vector3(-92f, 5f, 0f);
        Run("wait 1");
        Assert.True(Controller.isOutsideWater);
        Assert.False(current.enabled);
        Assert.Equal(0.007875f, RenderSettings.fogDensity);
        Assert.True(Find<AudioSource>("outOfWaterSFX").enabled);
        Assert.False(Find<AudioSource>("inWaterSFX").enabled);
        // Out of the water, a jump should leave the body already falling. Within 60 frames the
        // player is back under water with the current on again.
        Run("key Space");
        Assert.True(Player.GetComponent<Rigidbody>().velocity.y < 0f);
        Run("wait 60");
        Assert.False(Controller.isOutsideWater);
        Assert.True(current.enabled);

        // Back under water, goggles worn (value 2, as in the cosmetics test) should keep the
        // density at the thinner 0.007875.
        PlayerPrefs.SetInt("GogglesEquipped", 2);
        Run("wait 1");
        Assert.Equal(0.007875f, RenderSettings.fogDensity);
    }

    [Fact]
    public void FootstepsSoundOnlyWhileWalkingOnTheBedUnmutedAndUnpaused()
    {
        Load("TestScene");
        Calm();
        AudioSource steps = Find<AudioSource>("footstepsSound");
        // W is pressed through Input directly so that it stays held across several Run calls. It
        // is released at the end because the stub keeps held keys in a static dictionary, which
        // would otherwise carry into later tests.
        Input.SetKey(KeyCode.W, true);
        Run("wait 2");
        Assert.True(steps.enabled && steps.isPlaying);
        // A LeftShift press silences the steps for that one frame. Lifting the player three units
        // off the bed silences them again.
        Run("key LeftShift");
        Assert.False(steps.enabled);
        Run("wait 1");
        Assert.True(steps.enabled);
        Player.transform.position += new Vector3(0f, 3f, 0f);
        Run("wait 1");
        Assert.False(steps.enabled);
        Input.SetKey(KeyCode.W, false);
    }

    [Fact]
    public void WornCosmeticsAndColourFollowTheShop()
    {
        // A value of 2 means worn and 1 means not worn, so the hat stays hidden. The spinner,
        // never set, is hidden too, and the blue colour reaches the model's material.
        PlayerPrefs.SetInt("TopHatEquipped", 2);
        PlayerPrefs.SetInt("HatEquipped", 1);
        PlayerPrefs.SetInt("GogglesEquipped", 2);
        PlayerPrefs.SetInt("BlueEquipped", 2);
        Load("TestScene");
        Assert.NotNull(Find("TopHatModel"));
        Assert.NotNull(Find("GogglesModel"));
        Assert.Null(Find("HatModel"));
        Assert.Null(Find("SpinnerModel"));
        Assert.Equal(Color.blue, Find<Renderer>("crawfishModel").material.color);
    }

    [Fact]
    public void DamageClampsAtZeroAndKillsHealingCapsAndTheHeartsFollow()
    {
        Load("TestScene");
        Calm();
        // Traced through: 100 health shows four hearts, and a 40 hit leaves 60 with three hearts.
        // Two heals of 25 would reach 110 but stop at 100, and a 75 hit leaves 25 with one heart.
        // A further 30 ends at 0 rather than -5 and kills, after which both Hit and addHealth
        // return false.
        Assert.Equal(4, HeartsShown);
        Assert.True(Health.Hit(40, Vector3.zero));
        Run("wait 1");
        Assert.Equal(60f, Health.health);
        Assert.Equal(3, HeartsShown);
        Assert.True(Health.addHealth(25));
        Assert.True(Health.addHealth(25));
        Assert.Equal(100f, Health.health);
        Health.Hit(75, Vector3.zero);
        Run("wait 1");
        Assert.Equal(1, HeartsShown);
        Assert.True(Health.IsAlive);

        Health.Hit(30, Vector3.zero);
        Run("wait 1");
        Assert.Equal(0f, Health.health);
        Assert.False(Health.IsAlive);
        Assert.Equal(0, HeartsShown);
        Assert.False(Health.Hit(10, Vector3.zero));
        Assert.False(Health.addHealth(25));
    }

    [Fact]
    public void HealthRegeneratesOnlyAfterFiveQuietSeconds()
    {
        Load("TestScene");
        Calm();
        Health.Hit(50, Vector3.zero);
        // 270 frames, about 4.5 seconds, bring no healing, while 330 bring some. A new hit starts
        // the quiet period over, and 600 more frames heal fully to 100.
        Run("wait 270");
        Assert.Equal(50f, Health.health);
        Run("wait 60");
        Assert.InRange(Health.health, 55f, 70f);
        Health.Hit(10, Vector3.zero);
        float hurt = Health.health;
        Run("wait 270");
        Assert.Equal(hurt, Health.health);
        Run("wait 600");
        Assert.Equal(100f, Health.health);
    }
}
