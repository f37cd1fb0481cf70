/*
 * Plays the menu and game scenes through their own buttons and managers. Each test advances
 * simulated time with EngineHost.Step, then reads the objects that Scenes collects, the saved
 * PlayerPrefs keys and the 2D clips that are playing. Every fact begins on a reset host with all
 * prefs deleted by the EngineTest constructor, so values such as MaxLevel 1 or the steering type
 * come from the game's own defaults. A scene change asked for by LoadGame or a button shows only
 * after the next step, so most actions are followed by one. The two Open helpers turn a button's
 * enabled flags into a single open or locked answer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu and the game scenes of the example, played through the game's own entry points.
public class GameSceneTests : EngineTest
{
    /// <summary>
    /// A level button counts as open only when its Button and its "Text" child are enabled and its
    /// "ImageLock" child is disabled. A button with any one of the three in the other state reads
    /// as locked, so Assert.True needs all three while Assert.False passes on a half-unlocked
    /// button.
    /// </summary>
    static bool Open(GameObject levelButton)
    {
        return levelButton.GetComponent<Button>().enabled && levelButton.transform.Find("Text").GetComponent<Text>().enabled
            && !levelButton.transform.Find("ImageLock").GetComponent<Image>().enabled;
    }

    /// <summary>
    /// Same rule for a location on the map, with the "ImageLevel" child taking the place of the
    /// text. The button is reached through locationButton, not the LocationLevel object itself.
    /// </summary>
    static bool Open(LocationLevel location)
    {
        return location.locationButton.GetComponent<Button>().enabled && location.locationButton.transform.Find("ImageLevel").GetComponent<Image>().enabled
            && !location.locationButton.transform.Find("ImageLock").GetComponent<Image>().enabled;
    }

    [Fact]
    public void MenuOpensWithSavedProgress()
    {
        // With empty prefs the first menu load has to write the defaults itself: CurrentLevel 1,
        // MaxLevel 1 and steering "Arrows". Only the first level button and the first location are
        // open, and the start menu shows rather than the loading menu.
        Load("Menu");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal("Arrows", PlayerPrefs.GetString("SteeringType"));
        Assert.True(Open(Scenes.levelButtons[0]));
        Assert.False(Open(Scenes.levelButtons[1]));
        Assert.True(Open(Scenes.locations[0]));
        Assert.False(Open(Scenes.locations[1]));
        Assert.True(Scenes.startMenu.activeSelf);
        Assert.False(Scenes.loadingMenu.activeSelf);

        // Raising MaxLevel to 2 and loading the menu again opens the second button and location.
        // This shows the menu reads the unlock state from prefs on each load.
        PlayerPrefs.SetInt("MaxLevel", 2);
        Load("Menu");
        Assert.True(Open(Scenes.levelButtons[1]));
        Assert.True(Open(Scenes.locations[1]));
    }

    [Fact]
    public void SteeringChoiceReachesEveryVehicle()
    {
        Load("Menu");
        // A steering choice made in the menu is saved to prefs at once, before any level exists.
        // After LoadGame(1) and one step, every vehicle's controller has steeringWheelControl on.
        MenuManager.Data.SetSteeringType("Wheel");
        Assert.Equal("Wheel", PlayerPrefs.GetString("SteeringType"));
        Scenes.menuManager.LoadGame(1);
        EngineHost.Step(0.04f);
        Assert.All(Scenes.vehicles, v => Assert.True(v.GetComponent<RCCCarControllerV2>().steeringWheelControl));

        // After Managers.Game.SetSteeringType("Joystick") the wheel flag is still on for every
        // vehicle. This call alone does not change controllers already set up in the scene.
        Managers.Game.SetSteeringType("Joystick");
        Assert.All(Scenes.vehicles, v => Assert.True(v.GetComponent<RCCCarControllerV2>().steeringWheelControl));

        // ControlsManager works on the controllers found under carsToHijack, here two cars built
        // as children of one parent. The manager is made inactive and switched on only after
        // carsToHijack is set.
        var cars = Inspector.Make("Cars");
        RCCCarControllerV2[] rcc = { Inspector.Make("Car A", cars.transform, true, typeof(RCCCarControllerV2)).GetComponent<RCCCarControllerV2>(),
            Inspector.Make("Car B", cars.transform, true, typeof(RCCCarControllerV2)).GetComponent<RCCCarControllerV2>() };
        var controls = Prefab("Controls", typeof(ControlsManager)).GetComponent<ControlsManager>();
        controls.carsToHijack = cars;
        controls.gameObject.SetActive(true);
        // Accelerometer and then Joystick leave every car with accelerometer steering on and the
        // wheel off. Wheel then turns accelerometer steering off and the wheel on.
        controls.ChangeSteering("Accelerometer");
        controls.ChangeSteering("Joystick");
        Assert.All(rcc, car => Assert.True(car.useAccelerometerForSteer && !car.steeringWheelControl));
        controls.ChangeSteering("Wheel");
        Assert.All(rcc, car => Assert.True(!car.useAccelerometerForSteer && car.steeringWheelControl));
    }

    [Fact]
    public void FirstRunTurnsAccelerometerAndWheelOff()
    {
        // Replaces the Game scene builder so each vehicle starts with both accelerometer and wheel
        // steering on. With the prefs emptied by the constructor this is a first run, and starting
        // level 1 must turn both flags off on all vehicles.
        EngineHost.RegisterScene("Game", () =>
        {
            Scenes.Game();
            foreach (Vehicle v in Scenes.vehicles)
            {
                v.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
                v.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
            }
        });
        StartLevel(1);
        Assert.All(Scenes.vehicles, v => Assert.False(v.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer || v.GetComponent<RCCCarControllerV2>().steeringWheelControl));
    }

    [Fact]
    public void PickALevel()
    {
        Load("Menu");
        // Clicks the second level button, then calls LoadGame(2). Before any step the menu music
        // plays, CurrentLevel is already 2 and the loading menu shows. Only the following step
        // loads Game, with mission 2 current.
        Scenes.levelButtons[1].GetComponent<LevelButton>().Click();
        Scenes.menuManager.LoadGame(2);
        Assert.True(Scenes.menuAudio.isPlaying);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Scenes.loadingMenu.activeSelf);
        EngineHost.Step(0.04f);
        Assert.Equal("Game", EngineHost.loadedScene);
        Assert.Equal(2, Managers.Missions.currentMission);
    }

    [Fact]
    public void LevelStart()
    {
        // timeScale is forced to 0 first, so the later check of 1 proves that starting a level
        // resets it. The interstitial counter is read before the start so that only ads shown by
        // this level are counted.
        Time.timeScale = 0;
        int ads = GMHZ_Show.Instance.interstitialsShown;
        StartLevel(1);
        Assert.Equal(1f, Time.timeScale);
        // The first vehicle becomes the player, the second is deactivated, the player sits at the
        // origin and the car camera follows its transform.
        Assert.Same(Scenes.vehicles[0].gameObject, Managers.Player.player);
        Assert.True(Managers.Player.player.activeSelf);
        Assert.False(Scenes.vehicles[1].gameObject.activeSelf);
        Assert.Equal(Vector3.zero, Player.position);
        Assert.Same(Player, Scenes.mainCamera.GetComponent<RCCCarCamera>().playerCar);
        Assert.Equal("Press the pedals to drive.", Scenes.missionPanel.GetComponentInChildren<Text>().text);
        Assert.Equal(PlayerManager.PlayerState.Drive, Managers.Player.driveRegime);
        // The navigator starts on the first checkpoint and finish zone 0 is active. The progress
        // text keeps its exact "0 /1" form, with a space, before anything is done.
        Assert.Equal(Scenes.checkpoints[0].transform.position, Scenes.navigator.transform.position);
        Assert.True(Scenes.finishZones[0].activeSelf);
        Assert.Equal("Progress: 0 /1", Scenes.progress.text);
        Assert.True(Playing(Scenes.audio.citySound));
        // No interstitial is shown at level start. Exactly one is shown within 2 seconds of
        // simulated play.
        Assert.Equal(ads, GMHZ_Show.Instance.interstitialsShown);
        EngineHost.Step(2f);
        Assert.Equal(ads + 1, GMHZ_Show.Instance.interstitialsShown);
    }

    [Fact]
    public void ProgressAndWin()
    {
        StartLevel(2);
        // Level 2 has several finish zones. Reaching zone 1 disables it, activates zone 2 and
        // moves the navigator there, and there is no win yet.
        Player.position = Scenes.finishZones[1].transform.position;
        EngineHost.Step(0.04f);
        Assert.False(Scenes.finishZones[1].activeSelf);
        Assert.True(Scenes.finishZones[2].activeSelf);
        Assert.Equal(Scenes.finishZones[2].transform.position, Scenes.navigator.transform.position);
        Assert.False(Scenes.winPanel.activeSelf);

        // Level 1 has a single finish. Reaching zone 0 gives "Progress: 1/1" and the win panel,
        // stops time at 0, and swaps city sound for win music. MaxLevel rises from 1 to 2 because
        // this was the highest unlocked level.
        StartLevel(1);
        Player.position = Scenes.finishZones[0].transform.position;
        EngineHost.Step(0.04f);
        Assert.Equal("Progress: 1/1", Scenes.progress.text);
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Playing(Scenes.audio.winMusic));
        Assert.False(Playing(Scenes.audio.citySound));
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void RulesOfProgress()
    {
        // In level 1 the key "finish2", which belongs to another level's finish, is not counted
        // and the progress stays at zero.
        StartLevel(1);
        ActionDone("finish2");
        Assert.Equal("Progress: 0 /1", Scenes.progress.text);

        // Winning a level below the highest unlocked one unlocks nothing.
        PlayerPrefs.SetInt("MaxLevel", 2);
        StartLevel(1);
        // Level 1 is won here while MaxLevel is already 2, and MaxLevel stays at 2.
        ActionDone("finish1");
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));

        // Nor does winning the last level.
        StartLevel(2);
        // Level 2 wins only after both "finish2" and "finish3" are reported. MaxLevel stays 2 even
        // though a level was won.
        ActionDone("finish2");
        ActionDone("finish3");
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void DeliveriesCountAsProgress()
    {
        StartLevel(1);
        // A crate whose CargoSettings key matches the dock's keyToDestroy is placed inside the
        // dock trigger. One step wins the level and destroys the crate, which Unity's bool
        // conversion then reports as false.
        var dock = Inspector.Make("Dock", null, true, typeof(CargoDelivered)).At(50, 0, 0);
        dock.AddComponent<BoxCollider>().isTrigger = true;
        dock.GetComponent<CargoDelivered>().keyToDestroy = "finish1";
        var crate = Inspector.Make("Crate", null, true, typeof(CargoSettings), typeof(BoxCollider)).At(50, 0, 0);
        crate.GetComponent<CargoSettings>().key = "finish1";
        EngineHost.Step(0.04f);
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.False(crate);

        StartLevel(1);
        // An ItemDelivered slot set to accept the "Cargo" tag, with selfDectruction on, overlaps a
        // deck tagged Cargo. One step wins the level, destroys the deck and deactivates the slot.
        var slot = Inspector.Make("Slot", null, true, typeof(ItemDelivered)).At(50, 0, 0);
        slot.AddComponent<BoxCollider>().isTrigger = true;
        slot.GetComponent<ItemDelivered>().Set("itemTag", "Cargo").Set("selfDectruction", true);
        var deck = Inspector.Make("Deck", null, true, typeof(BoxCollider)).At(50, 0, 0);
        deck.tag = "Cargo";
        EngineHost.Step(0.04f);
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.False(deck);
        Assert.False(slot.activeSelf);
    }

    [Fact]
    public void Lose()
    {
        StartLevel(1);
        // The trap is a LoseTrigger at (0, 0, 10). Moving the player into it shows the lose panel,
        // stops time, plays fail music and silences the city sound.
        var trap = Inspector.Make("Trap", null, true, typeof(LoseTrigger)).At(0, 0, 10);
        trap.AddComponent<BoxCollider>().isTrigger = true;
        Player.position = trap.transform.position;
        EngineHost.Step(0.04f);
        Assert.True(Scenes.losePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Playing(Scenes.audio.failMusic));
        Assert.False(Playing(Scenes.audio.citySound));
    }

    [Fact]
    public void CargoCrashShowsTheOverlayFirst()
    {
        StartLevel(1);
        // The cargo has crashForce 5 and sits at z 30, moving toward the player at z 28 with speed
        // 5. After one step no crash overlay shows.
        var cargo = Inspector.Make("Cargo", null, true, typeof(CargoCrash), typeof(Rigidbody)).At(0, 0, 30);
        cargo.GetComponent<CargoCrash>().Set("crashForce", 5f);
        cargo.AddComponent<BoxCollider>();
        cargo.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
        Player.position = new Vector3(0, 0, 28);
        EngineHost.Step(0.04f);
        Assert.False(Scenes.cargoCrash.activeSelf);

        // A box is placed at the cargo and its speed raised to 6. The step then shows the crash
        // overlay while the lose panel is still hidden, and 1.1 s later the overlay is gone and
        // the lose panel shows.
        Inspector.Make("Box", null, true, typeof(BoxCollider)).At(0, 0, 30);
        cargo.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -6);
        EngineHost.Step(0.04f);
        Assert.True(Scenes.cargoCrash.activeSelf);
        Assert.False(Scenes.losePanel.activeSelf);
        EngineHost.Step(1.1f);
        Assert.False(Scenes.cargoCrash.activeSelf);
        Assert.True(Scenes.losePanel.activeSelf);
    }

    [Fact]
    public void CargoLeavingItsZoneLoses()
    {
        StartLevel(1);
        // A LoseCargo trigger at the origin holds a Cargo-tagged object. Nothing happens while the
        // object stays inside; lifting it to y 5 and stepping shows the lose panel.
        var zone = Inspector.Make("Trailer Zone", null, true, typeof(LoseCargo));
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var cargo = Inspector.Make("Cargo", null, true, typeof(BoxCollider));
        cargo.tag = "Cargo";
        EngineHost.Step(0.04f);
        Assert.False(Scenes.losePanel.activeSelf);
        cargo.transform.position = new Vector3(0, 5, 0);
        EngineHost.Step(0.04f);
        Assert.True(Scenes.losePanel.activeSelf);
    }

    [Fact]
    public void PauseAndResume()
    {
        StartLevel(1);
        // The pause click hides the pause button's image, stops time, stops the city sound,
        // deactivates the truck's "All Audio Sources" child and shows the pause panel.
        Image pauseImage = Scenes.pauseButton.GetComponent<Image>();
        GameObject vehicleAudio = Player.Find("All Audio Sources").gameObject;
        Scenes.pauseButton.GetComponent<PauseButton>().Click();
        Assert.False(pauseImage.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Playing(Scenes.audio.citySound));
        Assert.False(vehicleAudio.activeSelf);
        Assert.True(Scenes.pausePanel.activeSelf);

        // Gear R is switched on by hand before resuming, so the test can see the Play button put
        // the gearbox back to Gear D.
        Scenes.gearbox.transform.Find("Gear R").gameObject.SetActive(true);
        Scenes.playButton.GetComponent<PlayButton>().Click();
        Assert.True(pauseImage.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Playing(Scenes.audio.citySound));
        Assert.True(vehicleAudio.activeSelf);
        Assert.False(Scenes.pausePanel.activeSelf);
        Assert.False(Scenes.gearbox.transform.Find("Gear R").gameObject.activeSelf);
        Assert.True(Scenes.gearbox.transform.Find("Gear D").gameObject.activeSelf);
    }

    [Fact]
    public void RestartMenuAndNextLevel()
    {
        StartLevel(1);
        // The first GUIController is kept so that, after Restart and one step, a different
        // instance proves the scene was rebuilt. The mission stays at 1.
        GUIController first = Scenes.gui;
        Scenes.restartButton.GetComponent<Restart>().Click();
        Assert.True(Scenes.loadingPanel.activeSelf);
        EngineHost.Step(0.04f);
        Assert.NotSame(first, Scenes.gui);
        Assert.Equal(1, Managers.Missions.currentMission);

        // Winning level 1 unlocks level 2, and the next-level button loads mission 2. Time runs at
        // 1 again even though the win had stopped it at 0.
        ActionDone("finish1");
        Scenes.nextLevelButton.GetComponent<NextLevelButton>().Click();
        EngineHost.Step(0.04f);
        Assert.Equal(2, Managers.Missions.currentMission);
        Assert.Equal(1f, Time.timeScale);

        // Past the highest unlocked level the game goes back to level 1.
        Scenes.nextLevelButton.GetComponent<NextLevelButton>().Click();
        // Here the current mission is 2, which equals MaxLevel, so the next click loads mission 1.
        EngineHost.Step(0.04f);
        Assert.Equal(1, Managers.Missions.currentMission);

        // The menu button shows the loading panel at once. The Menu scene is loaded only on the
        // next step.
        Scenes.menuButton.GetComponent<MenuButton>().Click();
        Assert.True(Scenes.loadingPanel.activeSelf);
        EngineHost.Step(0.04f);
        Assert.Equal("Menu", EngineHost.loadedScene);
    }

    [Fact]
    public void CameraButton()
    {
        StartLevel(1);
        var cameras = Scenes.mainCamera.GetComponent<RCCCamManager>();
        // The car camera starts in the Default view. One camera button click switches it to Top
        // and plays the button sound.
        Assert.Equal(RCCCamManager.CameraView.Default, cameras.view);
        Scenes.cameraButton.GetComponent<CameraButton>().Click();
        Assert.Equal(RCCCamManager.CameraView.Top, cameras.view);
        Assert.True(Playing(Scenes.audio.buttonSound));
    }

    [Fact]
    public void DriveAndOperateRegime()
    {
        StartLevel(1);
        var cameras = Scenes.mainCamera.GetComponent<RCCCamManager>();
        GameObject vehicleAudio = Player.Find("All Audio Sources").gameObject;
        Image regimeImage = Scenes.regimeButton.GetComponent<Image>();
        // Only the truck's drive parts show; the mixer's stay hidden.
        Assert.Equal(new[] { true, false, false, false },
            new[] { Scenes.driveParts[0], Scenes.nonDriveParts[0], Scenes.driveParts[1], Scenes.nonDriveParts[1] }.Select(p => p.activeSelf));

        // The first click turns to NonDrive, the second back to Drive.
        foreach (bool drive in new[] { false, true })
        {
            // Each pass clicks the regime button, calls gui.SwitchRegime(0), then checks the
            // player state, the truck's drive and non-drive parts, the camera view and the vehicle
            // audio. The button sprite always shows the other regime: nonDriveSprite while
            // driving.
            Scenes.regimeButton.GetComponent<SwitchRegimeButton>().Click();
            Scenes.gui.SwitchRegime(0);
            Assert.Equal(drive ? PlayerManager.PlayerState.Drive : PlayerManager.PlayerState.NonDrive, Managers.Player.driveRegime);
            Assert.Equal(drive, Scenes.driveParts[0].activeSelf);
            Assert.Equal(!drive, Scenes.nonDriveParts[0].activeSelf);
            Assert.Equal(drive ? RCCCamManager.CameraView.Default : RCCCamManager.CameraView.NonDrive, cameras.view);
            Assert.Equal(drive, vehicleAudio.activeSelf);
            Assert.Same(drive ? Scenes.nonDriveSprite : Scenes.driveSprite, regimeImage.sprite);
        }
    }

    [Fact]
    public void MissionTextSlides()
    {
        StartLevel(1);
        Text text = Scenes.missionPanel.GetComponentInChildren<Text>();
        Assert.Equal("Press the pedals to drive.", text.text);
        // Three calls to ShowNextSlide walk through the two tutorial slides to the mission text,
        // and a further call closes the panel.
        Scenes.gui.ShowNextSlide();
        Assert.Equal("Follow the arrow to the finish.", text.text);
        Scenes.gui.ShowNextSlide();
        Assert.Equal("Drive the truck to the construction site.", text.text);
        Scenes.gui.ShowNextSlide();
        Assert.False(Scenes.missionPanel.activeSelf);

        // The tutorial shows once per newly reached level.
        StartLevel(1);
        // Loading level 1 again opens straight on the mission text, skipping the tutorial slides.
        Assert.Equal("Drive the truck to the construction site.", Scenes.missionPanel.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Navigator()
    {
        // The navigator points at the first checkpoint. Reaching it moves the navigator to the
        // second checkpoint and shows the arrow pitched 60 degrees about x, checked to two
        // decimals.
        StartLevel(1);
        Assert.Equal(Scenes.checkpoints[0].transform.position, Scenes.navigator.transform.position);
        Player.position = Scenes.checkpoints[0].transform.position;
        EngineHost.Step(0.04f);
        Assert.Equal(Scenes.checkpoints[1].transform.position, Scenes.navigator.transform.position);
        Assert.True(Scenes.navigator.arrow.gameObject.activeSelf);
        Assert.Equal(60f, Scenes.navigator.arrow.eulerAngles.x, 2);

        // From the last checkpoint the navigator moves to finish zone 0.
        Player.position = Scenes.checkpoints[1].transform.position;
        EngineHost.Step(0.04f);
        Assert.Equal(Scenes.finishZones[0].transform.position, Scenes.navigator.transform.position);
        Assert.True(Scenes.navigator.arrow.gameObject.activeSelf);
        // With the zone disabled and the player 3.5 units from it, the arrow hides; back at the
        // origin it shows again.
        Player.position = Scenes.finishZones[0].transform.position + new Vector3(0, 0, 3.5f);
        Scenes.finishZones[0].SetActive(false);
        EngineHost.Step(0.04f);
        Assert.False(Scenes.navigator.arrow.gameObject.activeSelf);
        Player.position = Vector3.zero;
        EngineHost.Step(0.04f);
        Assert.True(Scenes.navigator.arrow.gameObject.activeSelf);

        // Given a new, empty Mission, the navigator deactivates its own object.
        Scenes.navigator.Navigator(new Mission());
        Assert.False(Scenes.navigator.gameObject.activeSelf);
    }
}
