/*
 * Drives the ItemShop scene through button clicks, key presses and typed input, then checks the
 * visible pages and labels against the values saved in PlayerPrefs. Each test seeds PlayerPrefs
 * before loading the scene, because the shop reads them when it loads. Some tests change prefs
 * after loading to show which screens read them again later. Prices and totals are checked against
 * the same prefs the shop writes, so a test fails whether the display or the saved value is wrong.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this reports whether a page or model is
    /// currently shown, not whether it exists.
    /// </summary>
    private static bool Shown(string name) => Find(name) != null;

    /// <summary>
    /// Sets only in-memory values; nothing is written to the prefs file until something calls
    /// PlayerPrefs.Save.
    /// </summary>
    private static void Prefs(params (string key, int value)[] values)
    {
        foreach ((string key, int value) in values)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    [Fact]
    public void ShopPagesFollowTheButtonsAndKeys()
    {
        Load("ItemShop");
        // On a first start the shop's music plays at full volume.
        Assert.Equal(1f, Find<AudioSource>("backgroundMusicSFX").volume);
        // On load, the shop page and cosmetics page 1 are open, and the other pages are hidden.
        Assert.True(Shown("itemShopPage") && Shown("cosmeticsPage1") && !Shown("cosmeticsPage2") && !Shown("highScoresPage1"));
        Run("click cosmeticsRightButtonImage");
        Assert.True(Shown("cosmeticsPage2") && !Shown("cosmeticsPage1"));
        Run("click cosmeticsLeftButtonImage");
        Assert.True(Shown("cosmeticsPage1") && !Shown("cosmeticsPage2"));

        Run("click highscoresButtonImage");
        // Opening high scores hides the shop and also the crawfish model.
        Assert.True(Shown("highScoresPage1") && !Shown("itemShopPage") && !Shown("crawfish"));
        Run("click page1NextButtonImage");
        Assert.True(Shown("highScoresPage2") && !Shown("highScoresPage1"));
        Run("click editStatsButtonPage2Image");
        Assert.True(Shown("editStatsPage1") && !Shown("highScoresPage2"));
        Run("click editPage1NextButtonImage");
        Assert.True(Shown("editStatsPage2") && !Shown("editStatsPage1"));
        Run("click editStatsBackButtonPage2Image");
        Assert.True(Shown("highScoresPage1") && !Shown("editStatsPage2"));
        // Escape on an edit page goes back to high scores page 1, not out of the menus.
        Run("click editStatsButtonImage", "key Escape");
        Assert.True(Shown("highScoresPage1") && !Shown("editStatsPage1"));
        Run("key Escape");
        // A second Escape from high scores brings back the shop page and the crawfish.
        Assert.True(Shown("itemShopPage") && Shown("crawfish") && !Shown("highScoresPage1"));

        // Space on the high scores page starts the game, and the flag saved for that path is 0.
        Run("click highscoresButtonImage", "key Space", "wait 10");
        Assert.Equal("TestScene", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("IsGoingToGameFromShop", -1));

        Load("ItemShop");
        // The waits give the music time to play, so the saved playback position is above 0.4
        // seconds when quitting to the start menu.
        Run("wait 30", "click quitButtonImage", "wait 10");
        Assert.Equal("StartMenu", Scene);
        Assert.True(PlayerPrefs.GetFloat("BackgroundMusicTime") > 0.4f);
        Load("ItemShop");
        // Escape on the shop page itself also leaves for the start menu.
        Run("key Escape", "wait 10");
        Assert.Equal("StartMenu", Scene);
    }

    [Fact]
    public void HatsAreBoughtThenEquippedOneAtATime()
    {
        Prefs(("goldCount", 300));
        Load("ItemShop");
        // The first click buys without wearing: 300 gold less the 100 Ball Cap price is 200, and
        // HatEquipped is 1, which means bought but not worn.
        Run("click buyHat");
        Assert.Equal("Gold: 200", Text("gold"));
        Assert.Equal("Ball Cap: Bought", Text("cosmeticPurchaseText", "Ball Cap"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("HatBought"), PlayerPrefs.GetInt("HatEquipped")));
        Assert.False(Shown("ballCapModel"));

        // A second click on a bought hat wears it; the label reads Equipped and the model is
        // shown.
        Run("click buyHat");
        Assert.Equal("Ball Cap: Equipped", Text("cosmeticPurchaseText", "Ball Cap"));
        Assert.True(Shown("ballCapModel"));

        // The Top Hat costs 150 (200 to 50). Its second click leaves TopHatEquipped at 1 because
        // the Ball Cap is still worn, and only one hat is worn at a time.
        Run("click buyTopHat", "click buyTopHat");
        Assert.Equal("Gold: 50", Text("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("TopHatEquipped"));
        Assert.False(Shown("topHatModel"));

        // Taking off the Ball Cap first lets the Top Hat go on, giving (1, 2).
        Run("click buyHat", "click buyTopHat");
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("HatEquipped"), PlayerPrefs.GetInt("TopHatEquipped")));
        Assert.True(Shown("topHatModel") && !Shown("ballCapModel"));

        // The Spinner costs 200 and only 50 gold is left, so nothing is bought, and the label
        // still shows the price.
        Run("click buySpinner");
        Assert.Equal("Gold: 50", Text("gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("SpinnerBought"));
        Assert.Equal("Spinner: 200", Text("cosmeticPurchaseText", "Spinner"));
    }

    [Fact]
    public void GogglesAreWornBesideAHat()
    {
        // Seeding HatEquipped as 2 starts the scene with the Ball Cap worn.
        Prefs(("goldCount", 100), ("HatBought", 1), ("HatEquipped", 2));
        Load("ItemShop");
        // Goggles cost 100 and are not a hat, so they go on while the cap stays shown.
        Run("click buyGoggles", "click buyGoggles");
        Assert.Equal("Gold: 0", Text("gold"));
        Assert.Equal("Goggles: Equipped", Text("cosmeticPurchaseText", "Goggles"));
        Assert.True(Shown("gogglesModel") && Shown("ballCapModel"));
        // Clicking worn Goggles takes them off again, back to 1.
        Run("click buyGoggles");
        Assert.Equal(1, PlayerPrefs.GetInt("GogglesEquipped"));
        Assert.False(Shown("gogglesModel"));
    }

    [Fact]
    public void AColourIsEquippedOnPurchaseAndBlocksAnother()
    {
        // 100 gold covers exactly Red plus Blue, as the 0 after both purchases shows.
        Prefs(("goldCount", 100));
        Load("ItemShop");
        Renderer crawfish = Find<Renderer>("crawfish");
        Color original = crawfish.material.color;
        // Unlike hats, a colour is worn as soon as it is bought.
        Run("click cosmeticsRightButtonImage", "click buyRed");
        Assert.Equal(Color.red, crawfish.material.color);
        Assert.Equal("Red: Equipped", Text("cosmeticPurchaseText", "Red"));

        // Blue is bought but not worn while Red is, so the crawfish stays red.
        Run("click buyBlue");
        Assert.Equal("Gold: 0", Text("gold"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("BlueBought"), PlayerPrefs.GetInt("BlueEquipped")));
        Assert.Equal(Color.red, crawfish.material.color);

        // Taking off Red frees the colour slot for Blue.
        Run("click buyRed", "click buyBlue");
        Assert.Equal(Color.blue, crawfish.material.color);
        // With no colour worn, the material returns to the colour read at load.
        Run("click buyBlue");
        Assert.Equal(original, crawfish.material.color);
    }

    [Fact]
    public void PowerUpPricesFollowLevelAndPrestigeUpToMax()
    {
        // These prefs fix the price inputs: 2x Speed sits at level 10 and 2x Points at 11. The MAX
        // label on 2x Points shows that 11 is beyond the highest level that can be bought.
        Prefs(("goldCount", 1000), ("prestigeLevel", 2), ("DoubleSpeedPurchaseLevel", 10), ("DoublePointsPurchaseLevel", 11));
        Load("ItemShop");
        Assert.Equal("Slow-Mo: 10", Text("slowMotionPurchaseText"));
        Assert.Equal("2x Speed: 110", Text("doubleSpeedPurchaseText"));
        Assert.Equal("2x Points: MAX", Text("doublePointsPurchaseText"));

        // Buying at level 0 costs the shown 10 (1000 to 990), and the next level is priced at 20.
        Run("click buySlowMotion");
        Assert.Equal(1, PlayerPrefs.GetInt("SlowMotionPurchaseLevel"));
        Assert.Equal("Gold: 990", Text("gold"));
        Assert.Equal("Slow-Mo: 20", Text("slowMotionPurchaseText"));

        // Clicking a power-up at MAX changes neither its level nor the gold.
        Run("click buyDoublePoints");
        Assert.Equal(11, PlayerPrefs.GetInt("DoublePointsPurchaseLevel"));
        Assert.Equal("Gold: 990", Text("gold"));

        // These prefs are changed after load; 5 gold is too little for a Super Pinching level, so
        // its level stays 0.
        Prefs(("goldCount", 5), ("prestigeLevel", 0));
        Run("click buySuperPinching");
        Assert.Equal(0, PlayerPrefs.GetInt("SuperPinchingPurchaseLevel"));
    }

    [Fact]
    public void StatsPagesShowTheSavedTotalsRecordsAndTimes()
    {
        Prefs(("runsCount", 3), ("goldCount", 40), ("collectibleCount", 12), ("prestigeLevel", 1), ("pointsUntilPrestige", 4100), ("goldHighscore", 9));
        Prefs(("SlowMotionPurchaseLevel", 2), ("DoubleSpeedPurchaseLevel", 5), ("DoublePointsPurchaseLevel", 0), ("SuperPinchingPurchaseLevel", 1));
        // Times are floats; 75.5 seconds shows as 01:15.50, and 3725 seconds (1 h 2 min 5 s) shows
        // as 01:02:05.00, with an hours field.
        PlayerPrefs.SetFloat("timeCount", 75.5f);
        PlayerPrefs.SetFloat("timeHighscore", 3725f);
        Load("ItemShop");
        // Changed after load, yet the page shows 20, so the stats page reads prefs when it opens,
        // not when the scene loads.
        Prefs(("collectibleCount", 20));
        Run("click highscoresButtonImage");
        Assert.Equal("3", Text("runsCount"));
        Assert.Equal("40", Text("goldCount"));
        Assert.Equal("20", Text("collectibleCount"));
        Assert.Equal("01:15.50", Text("timeCount"));
        Assert.Equal("1", Text("prestigeLevel"));
        Assert.Equal("4100", Text("pointsUntilPrestige"));
        Run("click page1NextButtonImage");
        Assert.Equal("9", Text("goldHighscore"));
        Assert.Equal("01:02:05.00", Text("timeHighscore"));
        // The power-up record is the highest of the four seeded levels (2, 5, 0, 1), so 5.
        Assert.Equal("5", Text("powerupLevelHighscore"));
    }

    [Fact]
    public void EditedStatsAreSavedByApplyAndResetZeroesThemAll()
    {
        // The same prefs file that SceneTest points PlayerPrefs at.
        string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
        Prefs(("goldCount", 30), ("HatBought", 1), ("HatEquipped", 2), ("SlowMotionPurchaseLevel", 3));
        Load("ItemShop");
        Run("click highscoresButtonImage", "click editStatsButtonImage");
        // A per-field save updates the value and its label at once, but the file on disk does not
        // change until Apply.
        Run("type runsCountInput 7", "click runsCountSave");
        Assert.Equal(7, PlayerPrefs.GetInt("runsCount"));
        Assert.Equal("7", Text("runsCount"));
        Assert.DoesNotContain("\"runsCount\":7", File.ReadAllText(file));
        Run("click applyStats");
        Assert.Contains("\"runsCount\":7", File.ReadAllText(file));

        // An empty input leaves the saved count unchanged.
        Run("type runsCountInput", "click runsCountSave");
        Assert.Equal(7, PlayerPrefs.GetInt("runsCount"));

        Run("type goldCountInput 55", "click goldCountSave");
        Assert.Equal(55, PlayerPrefs.GetInt("goldCount"));
        // Editing prestige reprices power-ups at once: Slow-Mo at level 3 now reads 40.
        Run("type prestigeLevelInput 2", "click prestigeLevelSave");
        Assert.Equal("Slow-Mo: 40", Text("slowMotionPurchaseText"));

        // Reset zeroes the counts, clears the cosmetics and sets pointsUntilPrestige back to
        // 10000. It also refreshes the shop labels, so the Ball Cap shows its price again.
        Run("click resetStats");
        Assert.Equal((0, 0, 0, 10000), (PlayerPrefs.GetInt("runsCount"), PlayerPrefs.GetInt("goldCount"), PlayerPrefs.GetInt("HatEquipped"), PlayerPrefs.GetInt("pointsUntilPrestige")));
        Assert.Equal("0", Text("runsCount"));
        Assert.Equal("10000", Text("pointsUntilPrestige"));
        Assert.Equal("Gold: 0", Text("gold"));
        Assert.Equal("Slow-Mo: 20", Text("slowMotionPurchaseText"));
        Assert.Equal("Ball Cap: 100", Text("cosmeticPurchaseText", "Ball Cap"));

        // One input sets every power-up level: 2x Points and Super Pinching both become 4, 2x
        // Speed is repriced to 60, and the record shows 4.
        Run("click editPage1NextButtonImage", "type powerUpLevelInput 4", "click savePowerUpLevels");
        Assert.Equal((4, 4), (PlayerPrefs.GetInt("DoublePointsPurchaseLevel"), PlayerPrefs.GetInt("SuperPinchingPurchaseLevel")));
        Assert.Equal("2x Speed: 60", Text("doubleSpeedPurchaseText"));
        Assert.Equal("4", Text("powerupLevelHighscore"));
    }
}
