/*
 * Tests what a TestScene run earns and keeps: points, time, gold and collected counts during the
 * run, and the PlayerPrefs totals and highscores written when the crawfish dies. It also covers
 * the pause, highscore and report menus that lead to a restart, the main menu, the shop or
 * quitting. A power-up blocking pause and prestige bought from saved points are covered too.
 * Deaths come directly from Health.Hit(100) after Calm has cleared the scene.
 */
using UnityEngine;
using Xunit;

public class RunEndTests : RunTest
{
    [Fact]
    public void PointsTimeGoldAndCollectedAccrueAndAreSavedWhenTheRunEnds()
    {
        Load("TestScene");
        Calm();
        PointsCounter points = Find<PointsCounter>("points");
        int start = points.points;
        Run("wait 60");
        // Over 60 frames the run gains about 60 points and one second of time. Holding S for 30
        // frames then adds no points.
        Assert.InRange(points.points - start, 59, 61);
        Assert.StartsWith("Time: 01.", Text("time"));
        start = points.points;
        Run("key S 30");
        Assert.Equal(start, points.points);

        Spawn("Worm", Position);
        Spawn("Gold", Position);
        Run("wait 2");
        Assert.Equal("Gold: 1", Text("gold"));
        Assert.Equal("Collected: 1", Text("collected"));

        // Gold per pickup and its tint follow the score tier.
        points.points = 2600;
        // At 2600 the gold is tinted red and a pickup adds 2 (1 → 3). At 5000 it is blue and adds
        // 3 (3 → 6), and gold already spawned is retinted. The gold total is saved as it changes.
        GameObject ahead = Spawn("Gold", Position + new Vector3(0f, 0f, 30f));
        Run("wait 2");
        Assert.Equal(Color.red, ahead.GetComponent<Renderer>().material.color);
        Spawn("Gold", Position);
        Run("wait 2");
        Assert.Equal("<color=red>Gold: </color>3", Text("gold"));
        points.points = 5000;
        Spawn("Gold", Position);
        Run("wait 2");
        Assert.Equal("<color=blue>Gold: </color>6", Text("gold"));
        Assert.Equal(Color.blue, ahead.GetComponent<Renderer>().material.color);
        Assert.Equal(6, PlayerPrefs.GetInt("goldCount"));

        // Escape as the crawfish dies pauses first; the run is still recorded once.
        Health.Hit(100, Vector3.zero);
        Run("key Escape", "click resume", "wait 2");
        // The run is counted once even with the pause in between. The saved points are the run's
        // points less the 1000 that prestige level 1 costs in the prestige test, so 5000 run
        // points would leave 4000.
        Assert.Equal((1, 1, 6), (PlayerPrefs.GetInt("runsCount"), PlayerPrefs.GetInt("collectibleCount"), PlayerPrefs.GetInt("goldHighscore")));
        Assert.Equal(points.points - 1000, PlayerPrefs.GetInt("pointsCount"));
        Assert.Equal(points.points, PlayerPrefs.GetInt("pointsHighscore"));
        // Time is saved exactly as the counter holds it, and the time highscore is expected to
        // equal it.
        Assert.Equal(Find<TimeCounter>("time").time, PlayerPrefs.GetFloat("timeCount"));
        Assert.Equal(PlayerPrefs.GetFloat("timeCount"), PlayerPrefs.GetFloat("timeHighscore"));
        Load("ItemShop");
        Assert.Equal("Gold: 6", Text("gold"));
    }

    [Fact]
    public void PauseSettingsReportAndHighscoresLeadToRestartAndShop()
    {
        Load("TestScene");
        Calm();
        // Pausing sets timeScale to 0, so 30 waited frames add no points. The settings slider
        // saves creekSFX at once, and closing settings returns to the pause menu.
        Run("wait 30", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("pauseMenu"));
        int frozen = Find<PointsCounter>("points").points;
        Run("wait 30");
        Assert.Equal(frozen, Find<PointsCounter>("points").points);
        Run("click settings", "slide creekSFXSlider 0.3", "click closeSettings");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("creekSFX"));
        Assert.NotNull(Find("pauseMenu"));
        Run("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("pauseMenu"));

        // A first death shows the highscore menu. Space passes to the report, and a second Space
        // restarts the run with full health and normal time.
        Health.Hit(100, Vector3.zero);
        Run("wait 1");
        Assert.NotNull(Find("highscoreMenu"));
        Assert.Equal("Points: " + PlayerPrefs.GetInt("pointsHighscore"), Text("pointsHighscore"));
        Assert.Equal(PlayerPrefs.GetInt("pointsCount").ToString(), Text("totalPoints"));
        Run("key Space");
        Assert.Null(Find("highscoreMenu"));
        Assert.NotNull(Find("reportMenu"));
        Run("key Space", "wait 1");
        Assert.Equal(100f, Health.health);
        Assert.Equal(1f, Time.timeScale);

        // The restarted run is calmed again. This second death brings no highscore menu, and
        // Escape from the report leads to the shop and clears its flag.
        Calm();
        Health.Hit(100, Vector3.zero);
        Run("wait 1");
        Assert.Null(Find("highscoreMenu"));
        Assert.Equal("2", PlayerPrefs.GetInt("runsCount").ToString());
        Run("key Escape", "wait 1");
        Assert.Equal("ItemShop", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("IsGoingToShopFromGame"));
    }

    [Fact]
    public void MainMenuAndQuitLeaveFromThePauseMenu()
    {
        Load("TestScene");
        Calm();
        Run("key Escape", "click mainMenu", "wait 1");
        Assert.Equal("StartMenu", Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("IsGoingToMainMenuFromGame"));

        Load("TestScene");
        Run("key Escape", "click quit");
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void PauseIsRefusedWhileAPowerUpRuns()
    {
        Load("TestScene");
        Calm();
        SceneKit.Set(Controller, "doublePointsProbability", 1f);
        Spawn("Worm", Position);
        // While double points runs, Escape is expected to leave the game unpaused with no pause
        // menu.
        Run("wait 2", "key Escape");
        Assert.False(Find<PauseManager>("PauseManager").isPaused);
        Assert.Null(Find("pauseMenu"));
    }

    [Fact]
    public void EnoughTotalPointsBuyTheNextPrestigeLevel()
    {
        PlayerPrefs.SetInt("pointsCount", 995);
        Load("TestScene");
        Calm();
        Run("wait 30");
        Health.Hit(100, Vector3.zero);
        Run("wait 1");
        int run = Find<PointsCounter>("points").points;
        // Traced through: the 30 frames earn about 30 points, say 31, so 995 + 31 = 1026, enough
        // for level 1 at 1000. Then 26 remain, and level 2 needs 2000 − 26 = 1974 more.
        int left = 995 + run - 1000;
        Assert.Equal((1, left, 2000 - left), (PlayerPrefs.GetInt("prestigeLevel"), PlayerPrefs.GetInt("pointsCount"), PlayerPrefs.GetInt("pointsUntilPrestige")));
        Assert.Equal("Prestiged To Level 1!\nPrestige To Level 2 In " + (2000 - left) + " Points!", Text("prestige"));

        // A second run that dies at once stays at level 1 and only reports the points still
        // needed.
        Load("TestScene");
        Calm();
        Health.Hit(100, Vector3.zero);
        Run("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("prestigeLevel"));
        Assert.StartsWith("Prestige To Level 2 In ", Text("prestige"));
    }
}
