/*
 * Builds the beach level in code and wires each component's serialized fields by name through
 * EngineHost, so the references a saved scene would hold exist when the components start. Build
 * creates the shared CollectFood first because the bird, the nest and the canvas all hold that one
 * instance. It builds the player before the camera and the nest that refer to it, and the spawner
 * before the wave that drives it. The director gets its spawner, nest and pause menu prefab last.
 * The level table given to the spawner scales obstacle counts and score targets with the level
 * number.
 */
using _Toolkit.Gameplay;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// "Beach", the level: the camera, the bird, the nest with its chick, the shellfish spawner, the wave,
/// the game canvas, the pause menu prefab and the level's director. The beach runs along z: the nest
/// at -8, the low, medium and high value zones at -2, 2 and 5, the sea from 10 on.
/// </summary>
internal static class BeachScene
{
    public static void Build()
    {
        // The canvas buttons need an EventSystem for clicks and navigation, and Program's select
        // command goes through EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var director = new GameObject("LevelDirector").AddComponent<LevelDirector>();

        // The player, the nest and the cheek score label all use this one CollectFood, so it has
        // to exist before any of them is built.
        var collectFood = new GameObject("CollectFood").AddComponent<CollectFood>();
        var player = BuildPlayer(collectFood);
        BuildCamera(player.transform);
        var nest = BuildNest(collectFood, player);
        var spawner = BuildSpawner();
        BuildWave(spawner);
        BuildCanvas(director, collectFood);

        // LevelDirector.Start reads _spawner for the level's score target and _nest for the banked
        // score, so both links are set as part of the scene build.
        EngineHost.Set(director, "_spawner", spawner);
        EngineHost.Set(director, "_nest", nest);
        EngineHost.Set(director, "_pauseMenuPrefab", BuildPauseMenu());
    }

    private static PlayerController BuildPlayer(CollectFood collectFood)
    {
        var player = new GameObject("Player");
        // At z -4 the bird starts between the nest at -8 and the low value zone at -2.
        player.transform.position = new Vector3(0f, 0f, -4f);
        var controller = player.AddComponent<PlayerController>();
        player.AddComponent<TKGamePawn>();
        player.AddComponent<BoxCollider>();
        // The cheeks are a child mesh whose first blend shape PlayerController.SetCheekSize widens
        // as food is carried.
        EngineHost.Set(controller, "_cheeks", Add<SkinnedMeshRenderer>("Cheeks", player.transform));
        EngineHost.Set(controller, "_collectFood", collectFood);
        return controller;
    }

    private static void BuildCamera(Transform player)
    {
        var camera = new GameObject("MainCamera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 10f, -14f);
        camera.AddComponent<Camera>();
        var gameCamera = camera.AddComponent<GameCamera>();
        EngineHost.Set(gameCamera, "_trackingTarget", player);
        EngineHost.Set(gameCamera, "_minimumBounds", new Vector3(-20f, 2f, -30f));
        EngineHost.Set(gameCamera, "_maximumBounds", new Vector3(20f, 30f, 20f));
        // Each tuple names a config field on GameCamera, a distance and a speed. The loop turns
        // the distance into an equal offset up and back, so "RunningCameraConfig" with 10 gets (0,
        // 10, -10) at speed 3, and "PanickedCameraConfig" pulls out to (0, 12, -12) at speed 8.
        var configs = new[] { ("RunningCameraConfig", 10f, 3f), ("PeckingCameraConfig", 6f, 5f), ("FeedingCameraConfig", 7f, 4f), ("PanickedCameraConfig", 12f, 8f) };
        foreach (var (field, distance, speed) in configs)
        {
            var config = EngineHost.Get(gameCamera, field);
            EngineHost.Set(config, "CameraOffset", new Vector3(0f, distance, -distance));
            EngineHost.Set(config, "CameraSpeed", speed);
            EngineHost.Set(config, "RotateTowardsPlayer", true);
        }
    }

    private static Feed BuildNest(CollectFood collectFood, PlayerController player)
    {
        var nest = new GameObject("Nest");
        // The nest sits at z -8, so the bird's start at -4 is 4 units away, the same as the
        // _feedingDistance set below.
        nest.transform.position = new Vector3(0f, 0f, -8f);
        var feed = nest.AddComponent<Feed>();
        feed.foodManager = collectFood;
        var chick = Add<Animator>("Chick", nest.transform);
        // The chick has three states, Idle, Excited and Feeding, and both Excited and Feeding lead
        // back to Idle. Feeding raises TriggerFeed on entry through the BirdAnimationEvent that
        // AnimationEvent builds.
        EngineHost.AddState(chick, "Idle", null, 0f, null);
        EngineHost.AddState(chick, "Excited", "IsExcited", 0.5f, "Idle");
        EngineHost.AddState(chick, "Feeding", "IsFeeding", 1f, "Idle", AnimationEvent(EAnimationEvent.TriggerFeed));
        EngineHost.Set(feed, "_player", player);
        EngineHost.Set(feed, "_excitedDistance", 16f);
        EngineHost.Set(feed, "_feedingDistance", 4f);
        EngineHost.Set(feed, "_babyBirdAnimator", chick);
        EngineHost.Set(feed, "_feedGfx", Effect("FeedEffect"));
        // _angryGfx takes an array, so the single effect is wrapped in one.
        EngineHost.Set(feed, "_angryGfx", new[] { Effect("AngryEffect") });
        EngineHost.Set(feed, "_idleGfx", Effect("IdleEffect"));
        EngineHost.Set(feed, "_finalFeedGfx", Effect("HeartsEffect"));
        EngineHost.Set(feed, "_idleChirpSounds", new[] { Blank("chirp_01"), Blank("chirp_02") });
        EngineHost.Set(feed, "_minChirpTimer", 2f);
        EngineHost.Set(feed, "_maxChirpTimer", 5f);
        return feed;
    }

    private static SpawningMolluscs BuildSpawner()
    {
        var spawner = new GameObject("Spawner").AddComponent<SpawningMolluscs>();
        // Each shell type pairs a value band with its points and a ScoringGroup: a cockle is Low
        // for 10 points, a mussel Medium for 20 and an oyster High for 40.
        spawner.molluscPrefabs.Add(Shell("Cockle", EScoreGroup.Low, 10, 3));
        spawner.molluscPrefabs.Add(Shell("Mussel", EScoreGroup.Medium, 20, 2));
        spawner.molluscPrefabs.Add(Shell("Oyster", EScoreGroup.High, 40, 1));
        EngineHost.Set(spawner, "_obstaclePool", new[] { Obstacle("Driftwood"), Obstacle("Seaweed") });
        // The three zones lie under the spawner at z -2, 2 and 5, and each gets its own spawn
        // points from Zone.
        EngineHost.Set(spawner, "_lowValue", Zone("LowValue", spawner.transform, -2f));
        EngineHost.Set(spawner, "_medValue", Zone("MediumValue", spawner.transform, 2f));
        EngineHost.Set(spawner, "_highValue", Zone("HighValue", spawner.transform, 5f));

        // The ten level slots are fields of the spawner's _levelConfiguration, fetched and filled
        // by name. Slot i gets Level(i + 1), so _levelOne holds level 1 and _levelTen holds level
        // 10.
        var configuration = EngineHost.Get(spawner, "_levelConfiguration");
        var levels = new[] { "_levelOne", "_levelTwo", "_levelThree", "_levelFour", "_levelFive", "_levelSix", "_levelSeven", "_levelEight", "_levelNine", "_levelTen" };
        for (var i = 0; i < levels.Length; i++)
            EngineHost.Set(configuration, levels[i], Level(i + 1));
        return spawner;
    }

    /// <summary>
    /// Builds one level's spawn table from its number. Level 1 selects no obstacles; from level 2
    /// on one is selected, and a wave carries between 2 and 3 times the level number, so level 4
    /// brings 8 to 12. Each wave offers one or two low and medium shells and at most one high one.
    /// The score target is 30 per level, for example 90 at level 3.
    /// </summary>
    private static SpawningMolluscs.LevelData Level(int level) => new SpawningMolluscs.LevelData
    {
        Obstacles = new SpawningMolluscs.LevelData.ObstacleData
        {
            MaxObstaclesSelected = level == 1 ? 0 : 1,
            ObstaclesPerWave = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 2 * level, Maximum = 3 * level }
        },
        MolluscsPerWave = new SpawningMolluscs.LevelData.MolluscData
        {
            LowValueMolluscs = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 1, Maximum = 2 },
            MedValueMolluscs = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 1, Maximum = 2 },
            MaxValueMolluscs = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 0, Maximum = 1 }
        },
        ScoreRequiredForLevel = 30 * level
    };

    /// <summary>
    /// Makes a zone parent and four spawn points across it at x -6, -2, 2 and 6, all on the zone's
    /// z. The loop stops once x passes 6.
    /// </summary>
    private static Transform Zone(string name, Transform parent, float z)
    {
        var zone = Child(name, parent);
        for (var x = -6; x <= 6; x += 4)
            Child(name + "Point", zone, new Vector3(x, 0f, z));
        return zone;
    }

    /// <summary>
    /// Builds a shell prefab from three parts: an animator holding the shell's states, an
    /// EnvironmentNPC bound to that animator and to its appear and disappear effects, and the
    /// InteractableObject that is returned for the spawner's prefab list.
    /// </summary>
    private static InteractableObject Shell(string name, EScoreGroup group, int score, int scoringGroup)
    {
        var shell = EngineHost.Prefab(name);
        shell.tag = GlobalTags.Mollusc;
        var animator = shell.AddComponent<Animator>();
        // Hidden is the starting state. Appear runs into Idle and raises HasEmerged when it exits,
        // Resisting runs into Pulled, which raises FoodCollected, and Disappear runs into Gone,
        // which raises HideGameobject.
        EngineHost.AddState(animator, "Hidden", null, 0f, null);
        EngineHost.AddState(animator, "Appear", "DoAppear", 0.5f, "Idle", AnimationEvent(EAnimationEvent.None, EAnimationEvent.HasEmerged));
        EngineHost.AddState(animator, "Idle", "CancelResisting", 0f, null);
        EngineHost.AddState(animator, "Resisting", "StartResisting", 1f, "Pulled");
        EngineHost.AddState(animator, "Pulled", null, 0f, null, AnimationEvent(EAnimationEvent.FoodCollected));
        EngineHost.AddState(animator, "Disappear", "DoDisappear", 1f, "Gone");
        EngineHost.AddState(animator, "Gone", null, 0f, null, AnimationEvent(EAnimationEvent.HideGameobject));

        var npc = shell.AddComponent<EnvironmentNPC>();
        npc.ScoringGroup = scoringGroup;
        EngineHost.Set(npc, "_animator", animator);
        EngineHost.Set(npc, "_appearGfx", Effect("AppearEffect"));
        EngineHost.Set(npc, "_disappearGfx", Effect("DisappearEffect"));

        var food = shell.AddComponent<InteractableObject>();
        food.scoreValue = score;
        food.ScoreValueGroup = group;
        // Every shell takes three pecks whatever its value; only the points and the band differ.
        EngineHost.Set(food, "_pecksRequired", 3);
        EngineHost.Set(food, "_molluscAppearAudio", Blank(name + "_appear"));
        // The struggle effect gets a duration of 5, against the default of 1 for the other
        // effects.
        EngineHost.Set(food, "_struggleGFXSource", Effect("StruggleEffect", 5f));
        EngineHost.Set(food, "_popGFX", Effect("PopEffect"));
        // A trigger collider reports overlaps without physically blocking the bird or the wave.
        shell.AddComponent<BoxCollider>().isTrigger = true;
        return food;
    }

    /// <summary>
    /// Each obstacle prefab gets the "Obstacle" tag and a trigger collider; the spawner receives a
    /// pool of two.
    /// </summary>
    private static Obstacle Obstacle(string name)
    {
        var obstacle = EngineHost.Prefab(name);
        obstacle.tag = "Obstacle";
        obstacle.AddComponent<BoxCollider>().isTrigger = true;
        return obstacle.AddComponent<Obstacle>();
    }

    /// <summary>
    /// The wave rests at z 12. OceanWave offsets it by _washDistance times the sine of the cycle's
    /// progress, so with -6 over a cycle of 6 it reaches z 6 halfway through and then returns to
    /// 12. At that peak its 30 by 4 trigger box spans z 4 to 8, which covers the high zone at 5 but
    /// stops short of the medium zone at 2 and the bird's start at -4.
    /// </summary>
    private static void BuildWave(SpawningMolluscs spawner)
    {
        var wave = new GameObject("Wave") { tag = "Wave" };
        wave.transform.position = new Vector3(0f, 0f, 12f);
        var ocean = wave.AddComponent<OceanWave>();
        // OceanWave's RequireComponent adds an AudioSource along with it, which is why
        // GetComponent finds one here.
        var sea = wave.GetComponent<AudioSource>();
        sea.clip = Blank("sea", 30f);
        sea.loop = true;
        EngineHost.Set(ocean, "_spawner", spawner);
        EngineHost.Set(ocean, "_washDistance", new Vector3(0f, 0f, -6f));
        EngineHost.Set(ocean, "_cycleLength", 6f);
        var body = wave.AddComponent<BoxCollider>();
        body.isTrigger = true;
        body.size = new Vector3(30f, 2f, 4f);
    }

    private static void BuildCanvas(LevelDirector director, CollectFood collectFood)
    {
        var canvas = new GameObject("GameCanvas");
        var gameCanvas = canvas.AddComponent<GameCanvas>();
        // CurrentScore and CheekScore start out showing "0"; the target, level and countdown
        // labels start empty.
        EngineHost.Set(gameCanvas, "_currentScore", Label("CurrentScore", canvas.transform, "0"));
        EngineHost.Set(gameCanvas, "_targetScore", Label("TargetScore", canvas.transform));
        EngineHost.Set(gameCanvas, "_currentLevel", Label("CurrentLevel", canvas.transform));
        EngineHost.Set(gameCanvas, "_countdownText", Label("Countdown", Child("Clock", canvas.transform)));
        // GameCanvas and CollectFood are given the same label object, so both write to one cheek
        // score on screen.
        var cheekScore = Label("CheekScore", canvas.transform, "0");
        EngineHost.Set(gameCanvas, "_cheekScore", cheekScore);
        EngineHost.Set(collectFood, "_cheekScore", cheekScore);

        // Both end panels start inactive and each holds a title and a button. Continue calls
        // NextLevel, which raises CurrentLevel and reloads this scene; ToMenu calls ReturnToMenu.
        var complete = Child("LevelComplete", canvas.transform, active: false);
        Label("CompleteTitle", complete, "Level Complete!");
        EngineHost.Set(gameCanvas, "_completeLevelNotif", complete.gameObject);
        EngineHost.Set(gameCanvas, "_continueButton", Button("Continue", complete, director.NextLevel).gameObject);
        var failed = Child("LevelFailed", canvas.transform, active: false);
        Label("FailedTitle", failed, "Level Failed");
        EngineHost.Set(gameCanvas, "_levelFailedNotif", failed.gameObject);
        EngineHost.Set(gameCanvas, "_failedButton", Button("ToMenu", failed, director.ReturnToMenu).gameObject);

        // The score floater is a prefab with its own label child, handed to GameCanvas as
        // _floaterPrefab.
        var floater = EngineHost.Prefab("ScoreFloater").AddComponent<TextFloater>();
        EngineHost.Set(floater, "_scoreLabel", Label("ScoreLabel", floater.transform));
        EngineHost.Set(gameCanvas, "_floaterPrefab", floater);
    }

    /// <summary>
    /// Builds the menu as a prefab, which LevelDirector.TogglePause instantiates each time the game
    /// pauses. Its panel holds resume, two volume sliders and two quit buttons, and carries a
    /// CanvasGroup that the menu holds as _canvasGroup.
    /// </summary>
    private static BirdPauseMenu BuildPauseMenu()
    {
        var prefab = EngineHost.Prefab("PauseMenu");
        var menu = prefab.AddComponent<BirdPauseMenu>();
        var panel = Child("PausePanel", prefab.transform);
        var resume = Button("Resume", panel, menu.ResumeGame);
        EngineHost.Set(menu, "_firstSelected", resume.gameObject);
        EngineHost.Set(menu, "_sfxSlider", Slider("PauseSFX", panel, menu.UpdateSFXLevel));
        EngineHost.Set(menu, "_musicSlider", Slider("PauseMusic", panel, menu.UpdateMusicLevel));
        EngineHost.Set(menu, "_quitMenuButton", Button("QuitToMenu", panel, menu.QuitToMenu));
        EngineHost.Set(menu, "_quitGameButton", Button("QuitToDesktop", panel, menu.QuitToDesktop));
        var canvasGroup = panel.gameObject.AddComponent<CanvasGroup>();
        EngineHost.Set(menu, "_canvasGroup", canvasGroup);

        // Through its TweenGroup, the confirm prompt scales from zero to full size over 0.3; the
        // menu holds that tween as _openTween.
        var prompt = Child("ConfirmPrompt", prefab.transform);
        Label("ConfirmQuestion", prompt, "Are you sure?");
        var openTween = prompt.gameObject.AddComponent<TweenGroup>();
        openTween.TweenInstructions = new[]
        {
            new TweenGroup.TweenAction
            {
                TargetObject = prompt, StartValueVector = Vector3.zero, EndValueVector = Vector3.one,
                TweenTarget = TweenGroup.ETweenTarget.Scale, Duration = 0.3f, OnTweenComplete = new UnityEvent()
            }
        };
        EngineHost.Set(menu, "_openTween", openTween);
        // Cancel runs its listeners in order: the tween is forced back to its start, then the
        // menu's last selection is restored. After them, a persistent call makes the panel's
        // CanvasGroup interactable again.
        var cancel = Button("ConfirmCancel", prompt, openTween.ForceToStart, menu.SetLastSelected);
        EngineHost.AddPersistentCall(cancel.onClick, canvasGroup, "set_interactable", true);
        EngineHost.Set(menu, "_confirmCancelButton", cancel);
        // The confirm button gets no listener here.
        EngineHost.Set(menu, "_confirmConfirmButton", Button("ConfirmConfirm", prompt));
        return menu;
    }
}
