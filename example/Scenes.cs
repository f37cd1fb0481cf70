using System;
using UnityEngine;
using UnityEngine.UI;
using static Inspector;

// The "Menu" and "Game" scenes, built in code as the engine would deserialise them. The fields
// below keep what a player touches and sees.
public static class Scenes
{
    public const int Levels = 2;

    // Menu
    public static GameObject[] levelButtons;
    public static LocationLevel[] locations;
    public static MenuManager menuManager;
    public static GameObject startMenu, loadingMenu;
    public static AudioSource menuAudio;

    // Game
    public static Vehicle[] vehicles;
    public static GUIController gui;
    public static GameObject winPanel, losePanel, pausePanel, loadingPanel, missionPanel, cargoCrash, gearbox;
    public static GameObject[] driveParts, nonDriveParts;
    public static Text progress;
    public static TaskController navigator;
    public static GameObject[] finishZones;
    public static Checkpoint[] checkpoints;
    public static AudioManager audio;
    public static Camera mainCamera;
    public static Button pauseButton, playButton, restartButton, menuButton, nextLevelButton, cameraButton, regimeButton;
    public static Sprite driveSprite, nonDriveSprite;
    public static MonoPull trafficPool;
    public static GameObject ground;

    public static void Register()
    {
        LayerMask.layerNames[8] = "Road";
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Game", Game);
    }

    public static void Menu()
    {
        var data = Make("Data Container", null, true, typeof(DataManager));
        var canvas = Make("Canvas");
        startMenu = Make("Start Menu", canvas.transform);
        var steering = Make("Steering Menu", canvas.transform);
        var missions = Make("Missions Menu", canvas.transform);
        var levels = Make("Levels Menu", canvas.transform);
        loadingMenu = Make("Loading Menu", canvas.transform);
        Make("UI", canvas.transform, true, typeof(UIController)).GetComponent<UIController>()
            .Set("startMenu", startMenu).Set("steeringMenu", steering).Set("missionsMenu", missions).Set("levelsMenu", levels).Set("loadingMenu", loadingMenu);

        levelButtons = new GameObject[Levels];
        for (int i = 0; i < Levels; i++)
        {
            levelButtons[i] = Make("Level " + (i + 1), levels.transform, true, typeof(Button), typeof(LevelButton));
            Make("Text", levelButtons[i].transform, true, typeof(Text)).GetComponent<Text>().text = (i + 1).ToString();
            Make("ImageLock", levelButtons[i].transform, true, typeof(Image));
        }
        locations = new LocationLevel[Levels];
        for (int i = 0; i < Levels; i++)
        {
            var button = Make("Location " + (i + 1), missions.transform, true, typeof(Button));
            Make("ImageLevel", button.transform, true, typeof(Image));
            Make("ImageLock", button.transform, true, typeof(Image));
            locations[i] = new LocationLevel { locationButton = button, enableOnLevel = i + 1 };
        }
        menuManager = Make("Menu Manager", null, true, typeof(MenuManager)).GetComponent<MenuManager>()
            .Set("locationButtons", locations).Set("levelButtons", levelButtons).Set("loadingMenu", loadingMenu).Set("dataContainer", data);

        menuAudio = canvas.AddComponent<AudioSource>();
        Make("Menu Audio", null, true, typeof(AudioManagesInMenu)).GetComponent<AudioManagesInMenu>()
            .Set("audioSourceOnCanvas", menuAudio).Set("buttonClip", Clip("button", 0.3f));
    }

    static GameObject Panel(string name, Transform parent, bool active, params Type[] buttonScripts)
    {
        var panel = Make(name, parent, active, typeof(Image));
        foreach (Type script in buttonScripts) Make(script.Name, panel.transform, true, typeof(Button), typeof(Image), script);
        return panel;
    }

    public static void Game()
    {
        // The level objects: a start point, checkpoints and finish zones for each sub-mission.
        var world = Make("World");
        ground = Make("Ground", world.transform).At(0, -2, 0);
        ground.layer = LayerMask.NameToLayer("Road");
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);

        finishZones = new GameObject[3];
        var finishPoints = new Transform[3];
        float[,] finishAt = { { 0, 60 }, { 20, 30 }, { 20, 60 } };
        for (int i = 0; i < 3; i++)
        {
            finishPoints[i] = Make("Finish " + (i + 1), world.transform).At(finishAt[i, 0], 0, finishAt[i, 1]).transform;
            finishZones[i] = Make("Finish Zone " + (i + 1), finishPoints[i], false, typeof(FinishReached));
            finishZones[i].AddComponent<BoxCollider>().Set("isTrigger", true).size = new Vector3(6, 4, 6);
            finishZones[i].GetComponent<FinishReached>().missionKey = "finish" + (i + 1);
        }
        var checkpointGroup = Make("Checkpoints", world.transform);
        checkpoints = new Checkpoint[2];
        for (int i = 0; i < 2; i++)
        {
            checkpoints[i] = Make("Checkpoint " + i, checkpointGroup.transform, true, typeof(Checkpoint)).At(0, 0, 20 + 20 * i).GetComponent<Checkpoint>();
            checkpoints[i].checkpointIndex = i;
            checkpoints[i].GetComponent<SphereCollider>().Set("isTrigger", true).radius = 3;
        }
        var start1 = Make("Start 1", world.transform).transform;
        var start2 = Make("Start 2", world.transform).At(20, 0, 0).transform;

        var level1 = Make("Level 1", world.transform, true, typeof(MultiMission)).GetComponent<MultiMission>();
        level1.multiMission = new[] { new Mission { missionType = MissionManager.MissionType.Truck, positionStart = start1, positionFinish = finishPoints[0],
            checkpoints = checkpointGroup.transform, progressToFinish = 1, key = "finish1",
            objectsToActivate = new[] { finishZones[0] }, objectsToDeactivate = new[] { finishZones[0] } } };
        var level2 = Make("Level 2", world.transform, true, typeof(MultiMission)).GetComponent<MultiMission>();
        level2.multiMission = new[] {
            new Mission { missionType = MissionManager.MissionType.ConcreteMixer, positionStart = start2, positionFinish = finishPoints[1], progressToFinish = 1,
                key = "finish2", objectsToActivate = new[] { finishZones[1] }, objectsToDeactivate = new[] { finishZones[1] } },
            new Mission { missionType = MissionManager.MissionType.ConcreteMixer, positionStart = start2, positionFinish = finishPoints[2], progressToFinish = 1,
                key = "finish3", objectsToActivate = new[] { finishZones[2] }, objectsToDeactivate = new[] { finishZones[2] } } };

        // The vehicles, hidden until their level shows them.
        VehicleType[] types = { VehicleType.Truck, VehicleType.ConcreteMixer };
        vehicles = new Vehicle[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var vehicle = Make(types[i].ToString(), null, false, typeof(Vehicle), typeof(RCCCarControllerV2), typeof(Rigidbody));
            vehicle.tag = "Player";
            vehicle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
            Make("All Audio Sources", vehicle.transform, true, typeof(AudioSource));
            vehicles[i] = vehicle.GetComponent<Vehicle>().Set("typeOfVehicle", types[i]);
        }

        var cameraObject = Make("Main Camera", null, true, typeof(Camera), typeof(RCCCarCamera), typeof(RCCCamManager), typeof(CameraController));
        cameraObject.tag = "MainCamera";
        mainCamera = cameraObject.GetComponent<Camera>();

        // The game's interface.
        var canvas = Make("Canvas");
        var staticInterface = Panel("Static Interface", canvas.transform, true, typeof(PauseButton), typeof(CameraButton), typeof(SwitchRegimeButton));
        driveSprite = new Sprite { name = "drive" };
        nonDriveSprite = new Sprite { name = "operate" };
        staticInterface.GetComponentInChildren<SwitchRegimeButton>().Set("driveRegime", driveSprite).Set("nondriveRegime", nonDriveSprite);
        var drive = Make("All Drive Controllers", canvas.transform);
        driveParts = new GameObject[types.Length];
        nonDriveParts = new GameObject[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var vehicleInterface = Make(types[i] + " Interface", drive.transform, true, typeof(VehicleInterface)).GetComponent<VehicleInterface>();
            driveParts[i] = Make("Pedals", vehicleInterface.transform, false, typeof(Image));
            nonDriveParts[i] = Make("Manipulators", vehicleInterface.transform, false, typeof(Image));
            vehicleInterface.vehicleType = types[i];
            vehicleInterface.driveInterfaces = new[] { new DriveInterface { driveParts = new[] { driveParts[i] } } };
            vehicleInterface.nonDriveInterfaces = new[] { new NonDriveInterface { changeCamera = true, nonDriveParts = new[] { nonDriveParts[i] } } };
        }
        winPanel = Panel("Win Panel", canvas.transform, false, typeof(NextLevelButton), typeof(MenuButton), typeof(Restart));
        losePanel = Panel("Lose Panel", canvas.transform, false, typeof(MenuButton), typeof(Restart));
        pausePanel = Panel("Pause Panel", canvas.transform, false, typeof(PlayButton), typeof(MenuButton), typeof(Restart));
        loadingPanel = Make("Loading Panel", canvas.transform, false);
        cargoCrash = Make("Cargo Crash", canvas.transform, false);
        var currentLevel = Make("Current Level", canvas.transform, false, typeof(Text));
        missionPanel = Make("Mission Text", canvas.transform, false, typeof(Image));
        Make("Text", missionPanel.transform, true, typeof(Text));
        gearbox = Make("Gearbox", canvas.transform, true, typeof(DefaultGear));
        var gearD = Make("Gear D", gearbox.transform, true, typeof(Image), typeof(Button));
        var gearR = Make("Gear R", gearbox.transform, true, typeof(Image), typeof(Button));
        gearbox.GetComponent<DefaultGear>().Set("gearD", gearD).Set("gearR", gearR).Set("gearDImage", gearD.GetComponent<Image>())
            .Set("gearRImage", gearR.GetComponent<Image>()).Set("gearDButton", gearD.GetComponent<Button>()).Set("gearRButton", gearR.GetComponent<Button>());
        gui = Make("GUI", canvas.transform, true, typeof(GUIController)).GetComponent<GUIController>()
            .Set("allDriveControllers", drive).Set("staticInterface", staticInterface).Set("nonStaticInterface", drive).Set("winPanel", winPanel)
            .Set("losePanel", losePanel).Set("pausePanel", pausePanel).Set("loadingPanel", loadingPanel).Set("currentLevel", currentLevel)
            .Set("cargoCrash", cargoCrash).Set("missionText", missionPanel).Set("gearbox", gearbox);
        progress = Make("Progress", canvas.transform, true, typeof(Text)).GetComponent<Text>();
        pauseButton = staticInterface.GetComponentInChildren<PauseButton>().GetComponent<Button>();
        cameraButton = staticInterface.GetComponentInChildren<CameraButton>().GetComponent<Button>();
        regimeButton = staticInterface.GetComponentInChildren<SwitchRegimeButton>().GetComponent<Button>();
        nextLevelButton = winPanel.GetComponentInChildren<NextLevelButton>(true).GetComponent<Button>();
        restartButton = losePanel.GetComponentInChildren<Restart>(true).GetComponent<Button>();
        playButton = pausePanel.GetComponentInChildren<PlayButton>(true).GetComponent<Button>();
        menuButton = pausePanel.GetComponentInChildren<MenuButton>(true).GetComponent<Button>();

        // The navigator's marker and its arrow.
        navigator = Make("Navigator", null, true, typeof(TaskController)).GetComponent<TaskController>();
        navigator.GetComponent<SphereCollider>().Set("isTrigger", true).radius = 3;
        navigator.arrow = Make("Arrow").transform;

        // Traffic: a pool with a template car and two free ones, nodes on a loop, ground to spawn on.
        trafficPool = Make("Traffic Pool", null, true, typeof(MonoPull)).GetComponent<MonoPull>();
        var cars = Make("Car", trafficPool.transform);
        for (int i = 0; i < 3; i++)
        {
            var car = Make("Car " + i, cars.transform, false, typeof(CarAI));
            car.tag = "TrafficCar";
            car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
            car.AddComponent<SphereCollider>().Set("isTrigger", true).radius = 4;
            car.GetComponent<CarAI>().citySpeed = 5;
        }
        var nodes = new GameObject[4];
        var spawnPoints = new Transform[10];
        for (int i = 0; i < 4; i++)
        {
            nodes[i] = Make("Node " + i, world.transform, true, typeof(Waypoint)).At(i % 3 == 0 ? -80 : 80, 0, i < 2 ? -80 : 80);
            nodes[i].tag = "Node";
        }
        for (int i = 0; i < 4; i++) nodes[i].GetComponent<Waypoint>().Set("manual", true).possibleNodes = new[] { nodes[(i + 1) % 4], nodes[(i + 3) % 4] };
        for (int i = 0; i < 10; i++)
            spawnPoints[i] = Make("Spawn " + i, world.transform).At(60 * Mathf.Cos(i * 0.628f), 0, 60 * Mathf.Sin(i * 0.628f)).transform;

        // The managers, all on one object, as Managers expects.
        var managers = Make("Managers", null, true, typeof(TimeManager), typeof(DataManager), typeof(AudioManager), typeof(PlayerManager),
            typeof(MissionManager), typeof(GameManager), typeof(BotController), typeof(TextManager));
        var sources = Make("Audio Sources 2D", managers.transform);
        for (int i = 0; i < 2; i++) Make("Source " + i, sources.transform, true, typeof(AudioSource));
        audio = managers.GetComponent<AudioManager>();
        audio.audioSources2D = sources;
        audio.vacantAudioPrefab = Make("Vacant Audio", null, true, typeof(AudioSource));
        audio.winMusic = Clip("win", 3);
        audio.failMusic = Clip("fail", 3);
        audio.citySound = Clip("city", 30);
        audio.buttonSound = Clip("button", 0.3f);
        managers.GetComponent<MissionManager>().Set("taskController", navigator).Set("missions", new[] { level1, level2 }).MissionProgress = progress;
        var game = managers.GetComponent<GameManager>();
        game.vehicles = vehicles;
        game.mainCamera = mainCamera;
        game.guiController = gui;
        game.FPSCounter = Make("FPS Counter", canvas.transform);
        var bots = managers.GetComponent<BotController>();
        bots.pull = trafficPool;
        bots.spawnNodeTransforms = spawnPoints;
        bots.min_spawn_radius = 30;
        bots.max_spawn_radius = 90;
        bots.destroy_radius_sqr = 150 * 150;
        bots.max_objects = 2;
        bots.respawn_cd = 1;
        bots.layer_mask = 1 << ground.layer;
        bots.setOfBot = new[] { new BotSet { objectWithAllowedLayer = ground, keys = new[] { "Car" } } };
        managers.GetComponent<TextManager>()
            .Set("missionText", new[] { new TextList("Drive the truck to the construction site."), new TextList(new[] { "Drive the concrete mixer to the plant.", "Then on to the site." }) })
            .Set("tutorialText", new[] { new TextList(new[] { "Press the pedals to drive.", "Follow the arrow to the finish." }), new TextList(new string[0]) });
        managers.AddComponent<Managers>();
    }
}
