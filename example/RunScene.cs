using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 2: the run down the creek. The creek runs along z between x = -107 and -77, its bed at
/// y = -3, as the generators' numbers place it.
/// </summary>
public static class RunScene
{
    // Which player sounds each settings slider drives.
    private static readonly (string setting, string[] sources)[] volumes =
    {
        ("creekSFX", new[] { "inWaterSFX", "outOfWaterSFX", "enterWater", "leaveWater" }),
        ("walkingSFX", new[] { "walking" }),
        ("jumpingSFX", new[] { "jumping", "dash" }),
        ("eatingSFX", new[] { "eating", "eatingAlgae", "goldCollect" }),
        ("injuredSFX", new[] { "injured" }),
        ("enemySFX", new[] { "bassAttack", "fishHook", "birdAttack", "humanGrab", "superPinch" }),
    };

    public static void Build()
    {
        // The player, on the creekbed and more than 4 below the water line.
        GameObject player = Node("Player", null, typeof(Rigidbody), typeof(BoxCollider));
        player.tag = "Player";
        player.transform.position = new Vector3(-92f, -2f, 0f);
        Damageable damageable = player.AddComponent<Damageable>();
        UnderwaterPlayerController controller = player.AddComponent<UnderwaterPlayerController>();
        WaterCurrent current = player.AddComponent<WaterCurrent>();
        Footsteps footsteps = player.AddComponent<Footsteps>();
        PowerUpController powerUps = player.AddComponent<PowerUpController>();
        PlayerColorController colour = player.AddComponent<PlayerColorController>();
        GameObject model = Node("crawfishModel", player.transform, typeof(Animator), typeof(MeshRenderer));
        model.GetComponent<Renderer>().material.color = new Color(0.6f, 0.25f, 0.15f, 1f);
        Set(colour, "crawfishRenderer", model.GetComponent<Renderer>());
        GameObject claw = Node("claw", player.transform, typeof(BoxCollider));
        claw.transform.localPosition = new Vector3(0f, 0f, 0.8f);
        claw.GetComponent<BoxCollider>().isTrigger = true;
        claw.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 0.6f);
        claw.AddComponent<PinchController>().powerUpController = powerUps;
        foreach (string cosmetic in new[] { "Hat", "TopHat", "Ears", "Spinner", "Goggles" })
        {
            BallCapManager worn = Node(cosmetic + "Model", player.transform).AddComponent<BallCapManager>();
            Set(worn, "cosmeticEquippedPreference", cosmetic + "Equipped");
        }

        // The water line's box height is the level that the scripts compare the player with.
        BoxCollider waterLine = Node("WaterLine", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
        waterLine.transform.position = new Vector3(-92f, 6f, 0f);
        waterLine.size = new Vector3(100f, 6f, 100000f);
        waterLine.isTrigger = true;
        GameObject bed = Node("creekbed", null, typeof(BoxCollider));
        bed.tag = "Ground";
        bed.transform.position = new Vector3(-92f, -3f, 0f);
        bed.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 60f);

        CameraFollow follow = Node("Main Camera").AddComponent<CameraFollow>();
        follow.target = player.transform;
        follow.offset = new Vector3(0f, 6f, -12f);
        follow.transform.position = player.transform.position + follow.offset;

        // The HUD, whose counters update before the PauseManager that reports them.
        Transform hud = Node("HUD", null, typeof(RectTransform)).transform;
        GameObject pauseNode = Node("PauseManager");
        Transform reportMenu = Node("reportMenu", pauseNode.transform).transform;
        Transform highscoreMenu = Node("highscoreMenu", pauseNode.transform).transform;
        PointsCounter points = Text("points", hud).gameObject.AddComponent<PointsCounter>();
        TimeCounter time = Text("time", hud).gameObject.AddComponent<TimeCounter>();
        GoldCounter gold = Text("gold", hud).gameObject.AddComponent<GoldCounter>();
        CollectableCount collected = Text("collected", hud).gameObject.AddComponent<CollectableCount>();
        PlayerHealthUI hearts = Node("hearts", hud, typeof(RectTransform)).AddComponent<PlayerHealthUI>();
        hearts.heartPrefab = Engine.Prefab(Node("heart", null, typeof(RectTransform), typeof(Image))).GetComponent<Image>();
        hearts.heartsParent = hearts.transform;
        hearts.playerDamageable = damageable;
        PauseManager pause = pauseNode.AddComponent<PauseManager>();

        points.pointsText = points.GetComponent<TextMeshProUGUI>();
        points.pointsPerSecond = 6f;
        Set(points, ("reportText", Text("runPoints", reportMenu)), ("prestigeText", Text("prestige", reportMenu)), ("playerDamageable", damageable), ("pauseManager", pause));
        time.timeText = time.GetComponent<TextMeshProUGUI>();
        Set(time, ("reportText", Text("runTime", reportMenu)), ("playerDamageable", damageable), ("pauseManager", pause));
        gold.pointsCounter = points;
        Set(gold, ("reportText", Text("runGold", reportMenu)), ("playerDamageable", damageable));
        Set(collected, ("reportText", Text("runCollected", reportMenu)), ("playerDamageable", damageable));

        Slider dashTimer = Ui<Slider>("DashTimerSlider", hud);
        Set(controller, ("moveSpeed", 5f), ("jumpForce", 5f), ("dashSpeed", 500f), ("rayLength", 1f), ("waterLine", waterLine),
            ("waterCurrent", current), ("DashTimerSlider", dashTimer), ("pauseManager", pause), ("powerUpController", powerUps),
            ("inWaterSFX", Sound("inWaterSFX", player.transform, 60f, true)), ("outOfWaterSFX", Sound("outOfWaterSFX", player.transform, 60f, true)));
        Fill(controller);
        Set(footsteps, ("footstepsSound", Sound("footstepsSound", player.transform, 1f, true)), ("pauseManager", pause));
        Set(powerUps, ("playerController", controller), ("pointsCounter", points), ("pauseManager", pause));
        foreach (string slider in new[] { "doublePointsSlider", "doubleSpeedSlider", "slowMotionSlider", "superPinchingSlider" })
        {
            Set(powerUps, slider, Ui<Slider>(slider, hud));
        }
        Fill(powerUps);

        // Pause, settings, the run report and the highscore screen.
        Transform pauseMenu = Node("pauseMenu", pause.transform).transform;
        Transform settingsMenu = Node("settingsMenu", pause.transform).transform;
        Set(pause, ("pauseMenu", pauseMenu.gameObject), ("settingsMenu", settingsMenu.gameObject), ("reportMenu", reportMenu.gameObject),
            ("highscoreMenu", highscoreMenu.gameObject), ("backgroundMusicSFX", Sound("backgroundMusicSFX", pause.transform, 120f, true)),
            ("playerDamageable", damageable), ("goldCounter", gold), ("collectableCounter", collected), ("pointsCounter", points),
            ("timeCounter", time), ("powerUpController", powerUps));
        foreach (string total in new[] { "totalGold", "totalCollectables", "totalPoints", "totalTime" })
        {
            Set(pause, total, Text(total, reportMenu));
        }
        foreach (string record in new[] { "goldHighscore", "collectedHighscore", "pointsHighscore", "timeHighscore" })
        {
            Set(pause, record, Text(record, highscoreMenu));
        }
        Dictionary<string, Slider> sliders = SettingsSliders(pause, settingsMenu);
        Fill(pause);
        Button("resume", pauseMenu, pause.ResumeButtonOnClick);
        Button("settings", pauseMenu, pause.SettingsButtonOnClick);
        Button("closeSettings", settingsMenu, pause.CloseSettings);
        Button("closeHighscores", highscoreMenu, pause.closeHighscoreReport);
        foreach (Transform menu in new[] { pauseMenu, reportMenu })
        {
            Button("shop", menu, pause.Shop);
            Button("restart", menu, pause.ResetLevel);
            Button("mainMenu", menu, pause.MainMenu);
            Button("quit", menu, pause.QuitGame);
        }

        foreach ((string setting, string[] sources) in volumes)
        {
            foreach (string source in sources)
            {
                Volume(Get<AudioSource>(controller, source), setting, sliders[setting]);
            }
        }
        Volume(Get<AudioSource>(footsteps, "footstepsSound"), "walkingSFX", sliders["walkingSFX"]);
        Volume(pause.backgroundMusicSFX, "backgroundMusicSFX", sliders["backgroundMusicSFX"]);
        Volume(pause.buttonClick, "uiSFX", sliders["uiSFX"]);

        World(player.transform, controller, waterLine, Sound("collision", player.transform), sliders["collisionSFX"]);
    }

    // The creek around the player: generators with their templates, creatures, banks and the
    // height below which the player dies.
    private static void World(Transform player, UnderwaterPlayerController controller, BoxCollider waterLine, AudioSource collision, Slider collisionSlider)
    {
        Volume(collision, "collisionSFX", collisionSlider);
        GameObject segment = Template("Creekbed", "Ground", new Vector3(40f, 1f, 20f), false);
        CreekbedGenerator creekbed = Node("CreekbedGenerator").AddComponent<CreekbedGenerator>();
        creekbed.player = player;
        creekbed.creekbedPrefab = segment;
        // Segments reach further ahead than anything that spawns, so it all lands on the bed.
        creekbed.triggerZoneLength = 320f;

        GameObject[] obstacles = { Template("Rock", "Rock", Vector3.one, false, typeof(Rigidbody)), Template("Log", "Log", new Vector3(3f, 1f, 1f), false, typeof(Rigidbody)) };
        foreach (GameObject obstacle in obstacles)
        {
            Set(obstacle.AddComponent<EnvironmentObjectController>(), "playerCollision", collision);
        }
        CreekbedObstacleGenerator obstacleGenerator = Node("CreekbedObstacleGenerator").AddComponent<CreekbedObstacleGenerator>();
        obstacleGenerator.player = player;
        obstacleGenerator.obstaclePrefabs = obstacles;

        // Food reaches from the bed up into the water, so a crawfish on the bed can eat it.
        Vector3 food = new Vector3(1f, 5f, 1f);
        GameObject gold = Template("Gold", "Gold", food, true, typeof(Rigidbody), typeof(MeshRenderer), typeof(GoldCollectable), typeof(GoldFlakeSpin), typeof(GoldColorChanger));
        GameObject[] collectables =
        {
            Template("Worm", "Worm", food, true, typeof(Rigidbody), typeof(Collectable)),
            Template("Algae", "Algae", food, true, typeof(Rigidbody), typeof(Collectable), typeof(AlgaeBobbing)),
            Template("Shrimp", "Shrimp", food, true, typeof(Rigidbody), typeof(Collectable), typeof(ShirmpController)),
            Template("Minnow", "Minnow", food, true, typeof(Rigidbody), typeof(Collectable), typeof(MinnowController)),
            gold,
        };
        foreach (GameObject collectable in collectables)
        {
            collectable.GetComponent<Rigidbody>().useGravity = false;
        }
        CollectableGenerator collectableGenerator = Node("CollectableGenerator").AddComponent<CollectableGenerator>();
        collectableGenerator.player = player;
        collectableGenerator.collectablePrefabs = collectables;

        GameObject bass = Template("Bass", "Bass", Vector3.one, false, typeof(Rigidbody), typeof(Damageable), typeof(BassLife), typeof(BassSwim), typeof(BassHooked));
        bass.GetComponent<Rigidbody>().useGravity = false;
        Set(bass.GetComponent<Damageable>(), "_health", 100f);
        // The zone and mouth are in the bass's own units: BassGenerator scales each bass 2.5 to 3.
        GameObject zone = Node("DetectionZone", bass.transform, typeof(BoxCollider), typeof(DetectionZone));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
        GameObject mouth = Node("Mouth", bass.transform, typeof(BoxCollider));
        mouth.tag = "DamagableCollider";
        mouth.GetComponent<BoxCollider>().isTrigger = true;
        mouth.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        BassGenerator bassGenerator = Node("BassGenerator").AddComponent<BassGenerator>();
        bassGenerator.player = player;
        bassGenerator.fishPrefabs = new[] { bass };

        // Enemies stand from the bed into the water, where the player swims into them.
        GameObject enemy = Template("Enemy", "DamagableCollider", new Vector3(2f, 5f, 2f), false, typeof(Rigidbody), typeof(EnemyController));
        EnemyGenerator enemyGenerator = Node("EnemyGenerator").AddComponent<EnemyGenerator>();
        enemyGenerator.player = player;
        enemyGenerator.enemyPrefabs = new[] { enemy };

        // A hook hangs on its line down to the bed.
        FishHookSpawner hooks = Node("FishHookSpawner").AddComponent<FishHookSpawner>();
        hooks.player = player;
        hooks.fishHookPrefab = Template("FishHook", "FishHook", new Vector3(0.5f, 8f, 0.5f), false);

        GameObject seagull = Node("Seagull", null, typeof(BoxCollider), typeof(SeagullController));
        seagull.tag = "Seagull";
        seagull.GetComponent<BoxCollider>().isTrigger = true;
        seagull.transform.position = player.position + new Vector3(0f, 10f, 0f);
        seagull.GetComponent<SeagullController>().target = controller;
        Set(seagull.GetComponent<SeagullController>(), "waterLine", waterLine);

        GameObject arm = Node("Arm", null, typeof(BoxCollider), typeof(Animator), typeof(ArmController));
        arm.tag = "Arm";
        arm.GetComponent<ArmController>().target = controller;
        arm.GetComponent<ArmController>().armAnimator = arm.GetComponent<Animator>();
        // The arms hover above the bass, which would otherwise rest on them, and grab faster than
        // the crawfish swims, even at double speed.
        arm.GetComponent<ArmController>().hoveringHeight = 10f;
        arm.GetComponent<ArmController>().grabSpeed = 15f;
        arm.transform.position = player.position + Vector3.up * arm.GetComponent<ArmController>().hoveringHeight;

        foreach (float bank in new[] { -108f, -76f })
        {
            Place(Node("Walls", null, typeof(BoxCollider)), "Walls", new Vector3(bank, 0f, 0f), new Vector3(2f, 30f, 100000f), false);
        }
        Place(Node("Death Height", null, typeof(BoxCollider)), "Death Height", new Vector3(-92f, -20f, 0f), new Vector3(1000f, 2f, 100000f), true);
    }

    // A template kept out of the scene for a generator to copy.
    private static GameObject Template(string name, string tag, Vector3 size, bool trigger, params System.Type[] components)
    {
        GameObject template = Engine.Prefab(Node(name, null, typeof(BoxCollider)));
        foreach (System.Type component in components)
        {
            template.AddComponent(component);
        }
        return Place(template, tag, Vector3.zero, size, trigger);
    }

    private static GameObject Place(GameObject node, string tag, Vector3 position, Vector3 size, bool trigger)
    {
        node.tag = tag;
        node.transform.position = position;
        node.GetComponent<BoxCollider>().size = size;
        node.GetComponent<BoxCollider>().isTrigger = trigger;
        return node;
    }
}
