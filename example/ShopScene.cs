using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 1: the shop, with its cosmetics, power-ups, stats pages and stat editor.
/// </summary>
public static class ShopScene
{
    // Saved integer stats that the editor can change, in page order.
    private static readonly string[] editedStats =
    {
        "runsCount", "goldCount", "collectibleCount", "pointsCount", "prestigeLevel",
        "goldHighscore", "collectedHighscore", "pointsHighscore", "pointsUntilPrestige",
    };

    public static void Build()
    {
        ItemShop shop = Node("ItemShop").AddComponent<ItemShop>();
        Transform root = shop.transform;
        GameObject shopPage = Node("itemShopPage", root);
        Dictionary<string, GameObject> pages = new Dictionary<string, GameObject>
        {
            ["itemShopPage"] = shopPage,
            ["cosmeticsPage1"] = Node("cosmeticsPage1", shopPage.transform),
            ["cosmeticsPage2"] = Node("cosmeticsPage2", shopPage.transform),
            ["highScoresPage1"] = Node("highScoresPage1", root),
            ["highScoresPage2"] = Node("highScoresPage2", root),
            ["editStatsPage1"] = Node("editStatsPage1", root),
            ["editStatsPage2"] = Node("editStatsPage2", root),
        };
        foreach (KeyValuePair<string, GameObject> page in pages)
        {
            Set(shop, page.Key, page.Value);
        }
        CosmeticPageManager cosmeticPages = Node("CosmeticPageManager", shopPage.transform).AddComponent<CosmeticPageManager>();
        cosmeticPages.cosmeticsPage1 = pages["cosmeticsPage1"];
        cosmeticPages.cosmeticsPage2 = pages["cosmeticsPage2"];

        // The fifteen buttons, each on the page it belongs to; ItemShop adds their handlers.
        Buttons(shop, pages["itemShopPage"], "startButtonImage", "quitButtonImage", "highscoresButtonImage");
        Buttons(shop, pages["cosmeticsPage1"], "cosmeticsRightButtonImage");
        Buttons(shop, pages["cosmeticsPage2"], "cosmeticsLeftButtonImage");
        Buttons(shop, pages["highScoresPage1"], "page1NextButtonImage", "highscoreBackButtonImage", "editStatsButtonImage");
        Buttons(shop, pages["highScoresPage2"], "page2BackButtonImage", "highscoreBackButtonPage2Image", "editStatsButtonPage2Image");
        Buttons(shop, pages["editStatsPage1"], "editPage1NextButtonImage", "editStatsBackButtonImage");
        Buttons(shop, pages["editStatsPage2"], "editPage2BackButtonImage", "editStatsBackButtonPage2Image");

        // The saved stats: totals on the first highscore page, records on the second.
        Dictionary<string, TMP_Text> stats = new Dictionary<string, TMP_Text>();
        foreach (string stat in new[] { "runsCount", "goldCount", "collectibleCount", "pointsCount", "timeCount", "prestigeLevel", "pointsUntilPrestige" })
        {
            stats[stat] = Tracker(stat, pages["highScoresPage1"].transform);
        }
        foreach (string stat in new[] { "goldHighscore", "collectedHighscore", "pointsHighscore", "timeHighscore" })
        {
            stats[stat] = Tracker(stat, pages["highScoresPage2"].transform);
        }
        TMP_Text powerUpLevel = Text("powerupLevelHighscore", pages["highScoresPage2"].transform);
        StatsReporter reporter = stats["collectibleCount"].gameObject.AddComponent<StatsReporter>();
        Set(reporter, "preferenceName", "collectibleCount");
        Get<RawImage>(shop, "highscoresButtonImage").GetComponent<Button>().onClick.AddListener(reporter.Report);
        Set(shop, ("collectedHighscore", stats["collectedHighscore"]), ("goldHighscore", stats["goldHighscore"]), ("pointsHighscore", stats["pointsHighscore"]));

        TMP_Text gold = Text("gold", shopPage.transform);
        gold.gameObject.AddComponent<GoldTracker>();

        // The crawfish, its untinted twin for the base colour, and a model for each cosmetic.
        GameObject crawfish = Node("crawfish", root, typeof(MeshRenderer));
        Renderer body = crawfish.GetComponent<Renderer>();
        Renderer baseBody = Node("baseColorCrawfish", crawfish.transform, typeof(MeshRenderer)).GetComponent<Renderer>();
        body.material.color = baseBody.material.color = new Color(0.6f, 0.25f, 0.15f, 1f);
        Set(shop, "crawfish", crawfish);
        Dictionary<string, GameObject> models = new[] { "ballCapModel", "topHatModel", "earsModel", "spinnerModel", "gogglesModel" }
            .ToDictionary(m => m, m => Node(m, crawfish.transform));

        AudioSource music = Sound("backgroundMusicSFX", root, 120f, true);
        Set(shop, "backgroundMusicSFX", music);
        Fill(shop);
        AudioSource click = Get<AudioSource>(shop, "buttonClick");
        Volume(click, "uiSFX");
        Volume(music, "backgroundMusicSFX");

        GameObject sounds = Node("sounds", root);
        (string, object)[] shared =
        {
            ("goldCountText", gold),
            ("totalGoldCountText", stats["goldCount"]),
            ("purchaseSFX", Sound("purchaseSFX", sounds.transform)),
            ("equipped", Sound("equipped", sounds.transform)),
            ("unEquipped", Sound("unEquipped", sounds.transform)),
            ("cantPurchase", Sound("cantPurchase", sounds.transform)),
        };

        Transform hatsPage = pages["cosmeticsPage1"].transform;
        CosmeticPurchaseManager[] hats =
        {
            Cosmetic<CosmeticPurchaseManager>("Ball Cap", "Hat", 100, hatsPage, shared, ("ballCapModel", models["ballCapModel"])),
            Cosmetic<CosmeticPurchaseManager>("Top Hat", "TopHat", 150, hatsPage, shared, ("topHatModel", models["topHatModel"])),
            Cosmetic<CosmeticPurchaseManager>("Ears", "Ears", 120, hatsPage, shared, ("earsModel", models["earsModel"])),
            Cosmetic<CosmeticPurchaseManager>("Spinner", "Spinner", 200, hatsPage, shared, ("spinnerModel", models["spinnerModel"])),
        };
        GogglesCosmeticManager goggles = Cosmetic<GogglesCosmeticManager>("Goggles", "Goggles", 100, hatsPage, shared, ("gogglesModel", models["gogglesModel"]));
        List<(string, object)> colorFields = models.Select(m => (m.Key, (object)m.Value)).ToList();
        colorFields.Add(("crawfishRenderer", body));
        colorFields.Add(("baseColorCrawfishRenderer", baseBody));
        ColorCosmeticPurchaseManager[] colors = new[] { "Red", "Yellow", "Green", "Blue", "Purple", "Brown" }
            .Select(c => Cosmetic<ColorCosmeticPurchaseManager>(c, c, 50, pages["cosmeticsPage2"].transform, shared, colorFields.ToArray()))
            .ToArray();

        // Power-ups: prices and purchases, and the panel that sets all four levels at once (active with the shop, its controls on edit page 2).
        PowerUpPurchaseManager powerUps = Node("PowerUpPurchaseManager", shopPage.transform).AddComponent<PowerUpPurchaseManager>();
        PowerUpReset reset = Node("PowerUpReset", root).AddComponent<PowerUpReset>();
        Set(powerUps, ("goldCountText", gold), ("powerUpReset", reset), ("purchaseSFX", shared[2].Item2), ("cantPurchaseSFX", shared[5].Item2));
        Fill(powerUps);
        Button("buySlowMotion", powerUps.transform, powerUps.PurchaseSlowMotion);
        Button("buyDoubleSpeed", powerUps.transform, powerUps.PurchaseDoubleSpeed);
        Button("buyDoublePoints", powerUps.transform, powerUps.PurchaseDoublePoints);
        Button("buySuperPinching", powerUps.transform, powerUps.PurchaseSuperPinching);
        string[] priceTexts = { "slowMotionPurchaseText", "doubleSpeedPurchaseText", "doublePointsPurchaseText", "superPinchingPurchaseText" };
        foreach (string price in priceTexts)
        {
            Set(reset, price, Get<TMP_Text>(powerUps, price));
        }
        Set(reset, ("inputField", Ui<TMP_InputField>("powerUpLevelInput", pages["editStatsPage2"].transform)), ("powerupLevelHighscore", powerUpLevel), ("maxPowerUpLevelHighscore", powerUpLevel));
        Button("savePowerUpLevels", pages["editStatsPage2"].transform, reset.SavePreference);

        // One editor for each integer stat, all able to redraw every label on a reset.
        (string, TMP_Text)[] labels =
        {
            ("shopGoldDisplay", gold), ("totalRuns", stats["runsCount"]), ("totalGold", stats["goldCount"]),
            ("totalCollectables", stats["collectibleCount"]), ("totalPoints", stats["pointsCount"]),
            ("goldHighscore", stats["goldHighscore"]), ("collectedHighscore", stats["collectedHighscore"]),
            ("pointsHighscore", stats["pointsHighscore"]), ("totalTime", stats["timeCount"]), ("timeHighscore", stats["timeHighscore"]),
            ("prestigeLevel", stats["prestigeLevel"]), ("pointsUntilPrestige", stats["pointsUntilPrestige"]), ("maxPowerUpLevelText", powerUpLevel),
        };
        string[] managerFields =
        {
            "hatCosmeticPurchaseManager", "topHatCosmeticPurchaseManager", "earsCosmeticPurchaseManager", "spinnerCosmeticPurchaseManager",
            "redPurchaseManager", "yellowPurchaseManager", "greenPurchaseManager", "bluePurchaseManager", "purplePurchaseManager", "brownPurchaseManager",
        };
        object[] managers = hats.Cast<object>().Concat(colors).ToArray();
        for (int i = 0; i < editedStats.Length; i++)
        {
            string stat = editedStats[i];
            Transform page = pages[i < 5 ? "editStatsPage1" : "editStatsPage2"].transform;
            PreferenceEditor editor = Node(stat + "Editor", page).AddComponent<PreferenceEditor>();
            Set(editor, ("inputField", Ui<TMP_InputField>(stat + "Input", editor.transform)), ("preferenceName", stat), ("correspondingDisplay", stats[stat]),
                ("buttonClick", click), ("gogglesCosmeticPurchaseManager", goggles), ("powerUpPurchaseManager", powerUps));
            foreach ((string field, TMP_Text label) in labels)
            {
                Set(editor, field, label);
            }
            for (int m = 0; m < managers.Length; m++)
            {
                Set(editor, managerFields[m], managers[m]);
            }
            foreach (string price in priceTexts)
            {
                Set(editor, price, Get<TMP_Text>(powerUps, price));
            }
            Button(stat + "Save", editor.transform, editor.SavePreference);
            if (i == 0 || i == 5)
            {
                Button("applyStats", page, editor.ApplyPreferences);
                Button("resetStats", page, editor.ResetStats);
            }
        }
    }

    private static void Buttons(ItemShop shop, GameObject page, params string[] names)
    {
        foreach (string name in names)
        {
            RawImage image = Ui<RawImage>(name, page.transform);
            image.gameObject.AddComponent<Button>();
            Set(shop, name, image);
        }
    }

    private static TMP_Text Tracker(string stat, Transform page)
    {
        TMP_Text label = Text(stat, page);
        PreferenceTracker tracker = label.gameObject.AddComponent<PreferenceTracker>();
        Set(tracker, ("preferenceName", stat), ("isFloat", stat.StartsWith("time")));
        return label;
    }

    // A shop entry saved under KEYBought and KEYEquipped, with its buy button "buy" + key.
    private static T Cosmetic<T>(string name, string key, int cost, Transform page, (string, object)[] shared, params (string, object)[] fields) where T : MonoBehaviour
    {
        T manager = Node(name, page).AddComponent<T>();
        Set(manager, ("cosmeticName", name), ("cosmeticCost", cost), ("cosmeticBoughtPreference", key + "Bought"), ("cosmeticEquippedPreference", key + "Equipped"));
        Set(manager, shared);
        Set(manager, fields);
        Fill(manager, "ballCapModel", "topHatModel", "earsModel", "spinnerModel", "gogglesModel");
        // Bound by method name, as a scene stores a persistent listener.
        Button("buy" + key, manager.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), manager, "PurchaseCosmetic"));
        return manager;
    }
}
